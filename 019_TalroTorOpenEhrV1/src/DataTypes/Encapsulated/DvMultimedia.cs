/*
 * Carries multimedia content with its media type, as inline bytes, a URI or both, plus optional
 * compression, integrity check and alternate text; charset and language go to DvEncapsulated. The
 * full constructor requires the media type, at least one of uri or data, and an algorithm for any
 * integrity check. The parameterless constructor and the setters enforce none of these rules.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;

namespace TalroTor.OpenEhrV1.DataTypes.Encapsulated
{
    /// <summary>
    /// Multimedia content of a media type (IANA), held inline as Data or referenced by Uri; one
    /// of them must be given.
    /// </summary>
    public class DvMultimedia : DvEncapsulated
    {
        private string alternateText;
        private DvUri uri;
        private byte[] data;
        private CodePhrase mediaType;
        private CodePhrase compressionAlgorithm;
        private byte[] integrityCheck;
        private CodePhrase integrityCheckAlgorithm;
        private int size;
        private DvMultimedia thumbnail;

        /// <summary>
        /// Leaves every reference null and size 0; the full constructor's rules then hold only if
        /// callers keep them through the setters.
        /// </summary>
        public DvMultimedia()
        {
        }

        public DvMultimedia(CodePhrase charset, CodePhrase language, string alternateText, DvUri uri, byte[] data,
            CodePhrase mediaType, CodePhrase compressionAlgorithm, byte[] integrityCheck,
            CodePhrase integrityCheckAlgorithm, int size, DvMultimedia thumbnail)
            : base(charset, language)
        {
            Check.Require(mediaType != null, "mediaType must not be null");
            // Both may be given; the check fails only when neither is.
            Check.Require(uri != null || data != null, "either uri or data must be given");
            // An integrity check without an algorithm fails, but an algorithm without a check is
            // allowed.
            Check.Require(integrityCheck == null || integrityCheckAlgorithm != null,
                "an integrity check needs its algorithm");
            this.alternateText = alternateText;
            this.uri = uri;
            this.data = data;
            this.mediaType = mediaType;
            this.compressionAlgorithm = compressionAlgorithm;
            this.integrityCheck = integrityCheck;
            this.integrityCheckAlgorithm = integrityCheckAlgorithm;
            this.size = size;
            this.thumbnail = thumbnail;
        }

        public string AlternateText
        {
            get { return this.alternateText; }
            set { this.alternateText = value; }
        }

        public DvUri Uri
        {
            get { return this.uri; }
            set { this.uri = value; }
        }

        /// <summary>
        /// The array is stored and returned as is, so a caller's later changes through either
        /// reference show in this object.
        /// </summary>
        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public CodePhrase MediaType
        {
            get { return this.mediaType; }
            set { this.mediaType = value; }
        }

        public CodePhrase CompressionAlgorithm
        {
            get { return this.compressionAlgorithm; }
            set { this.compressionAlgorithm = value; }
        }

        public byte[] IntegrityCheck
        {
            get { return this.integrityCheck; }
            set { this.integrityCheck = value; }
        }

        public CodePhrase IntegrityCheckAlgorithm
        {
            get { return this.integrityCheckAlgorithm; }
            set { this.integrityCheckAlgorithm = value; }
        }
    }
}
