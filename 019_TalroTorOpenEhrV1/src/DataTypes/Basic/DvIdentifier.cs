/*
 * Holds four strings naming an identifier, its issuer, its assigner and its kind. The
 * four-argument constructor demands that all four are non-empty, while the parameterless
 * constructor and the setters accept anything, null included.
 */
using DesignByContract;

namespace TalroTor.OpenEhrV1.DataTypes.Basic
{
    /// <summary>
    /// An identifier of a real-world entity (a patient number, a licence), issued by Issuer,
    /// assigned by Assigner, of kind Type.
    /// </summary>
    public class DvIdentifier : DataValue
    {
        private string issuer;
        private string assigner;
        private string id;
        private string type;

        /// <summary>
        /// Leaves all four fields null; no later step in this class checks them.
        /// </summary>
        public DvIdentifier()
        {
        }

        public DvIdentifier(string issuer, string assigner, string id, string type)
        {
            // The arguments are checked in order, so when several are bad the failure names the
            // first of issuer, assigner, id and type.
            Check.Require(!string.IsNullOrEmpty(issuer), "issuer must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(assigner), "assigner must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(id), "id must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(type), "type must not be null or empty");
            this.issuer = issuer;
            this.assigner = assigner;
            this.id = id;
            this.type = type;
        }

        public string Issuer
        {
            get { return this.issuer; }
            set { this.issuer = value; }
        }

        public string Assigner
        {
            get { return this.assigner; }
            set { this.assigner = value; }
        }

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
    }
}
