using DesignByContract;

namespace TalroTor.OpenEhrV1.DataTypes.Text
{
    /// <summary>
    /// A text whose meaning is a code of a terminology, the defining code. Written
    /// "terminology::code|value|".
    /// </summary>
    public class DvCodedText : DvText
    {
        private static readonly string[] separator = new string[] { "::" };

        private CodePhrase definingCode;

        public DvCodedText()
        {
        }

        public DvCodedText(string value, string codeString, string terminologyId)
            : base(value)
        {
            this.definingCode = new CodePhrase(codeString, terminologyId);
        }

        /// <summary>
        /// A coded text with no value from a code, "terminology::code", or a bare code of the
        /// local terminology.
        /// </summary>
        public DvCodedText(string code)
        {
            Check.Require(!string.IsNullOrEmpty(code), "code must not be null or empty");
            string[] parts = code.Split(separator, 2, System.StringSplitOptions.None);
            this.definingCode = parts.Length == 2 ? new CodePhrase(parts[1], parts[0]) : new CodePhrase(code, "local");
        }

        public CodePhrase DefiningCode
        {
            get { return this.definingCode; }
            set { this.definingCode = value; }
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && Equals(((DvCodedText)obj).definingCode, this.definingCode);
        }

        public override int GetHashCode()
        {
            return this.definingCode == null ? 0 : this.definingCode.GetHashCode();
        }

        public override string ToString()
        {
            return this.definingCode + "|" + Value + "|";
        }
    }
}
