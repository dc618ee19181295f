/*
 * Pairs a code string with a terminology identifier built from a string. Two phrases are equal
 * only when both parts match, and a phrase is written as the terminology, two colons and the code.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.DataTypes.Text
{
    /// <summary>
    /// A code of a terminology: the code string and the terminology it belongs to. Written
    /// "terminology::code".
    /// </summary>
    public class CodePhrase
    {
        private TerminologyId terminologyId;
        private string codeString;

        public CodePhrase()
        {
        }

        public CodePhrase(string codeString, string terminologyId)
        {
            // Only the code string is checked here; the terminology string is passed to the
            // TerminologyId constructor as given.
            Check.Require(!string.IsNullOrEmpty(codeString), "codeString must not be null or empty");
            this.codeString = codeString;
            this.terminologyId = new TerminologyId(terminologyId);
        }

        public TerminologyId TerminologyId
        {
            get { return this.terminologyId; }
            set { this.terminologyId = value; }
        }

        public string CodeString
        {
            get { return this.codeString; }
            set { this.codeString = value; }
        }

        public override bool Equals(object obj)
        {
            CodePhrase other = obj as CodePhrase;
            // Both parts must match; the static Equals on the identifiers also treats two null
            // identifiers as equal.
            return other != null && other.codeString == this.codeString && Equals(other.terminologyId, this.terminologyId);
        }

        public override int GetHashCode()
        {
            // Hashes the code string alone, which stays consistent with Equals because equal
            // phrases share the same code.
            return this.codeString == null ? 0 : this.codeString.GetHashCode();
        }

        public override string ToString()
        {
            return this.terminologyId + "::" + this.codeString;
        }
    }
}
