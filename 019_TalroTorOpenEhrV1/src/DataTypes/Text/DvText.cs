/*
 * Holds a text value with an optional hyperlink, formatting, term mappings, language and encoding,
 * each a plain settable property. Equality and the hash use only the value and the exact runtime
 * type, so the other properties never affect them.
 */
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Text
{
    /// <summary>
    /// A text, plain or with formatting, optionally mapped to terms of other terminologies.
    /// </summary>
    public class DvText : DataValue
    {
        private string value;
        private DvUri hyperlink;
        private string formatting;
        private List<TermMapping> mappings;
        private CodePhrase language;
        private CodePhrase encoding;

        public DvText()
        {
        }

        /// <summary>
        /// Leaves every other property null.
        /// </summary>
        public DvText(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public DvUri Hyperlink
        {
            get { return this.hyperlink; }
            set { this.hyperlink = value; }
        }

        public string Formatting
        {
            get { return this.formatting; }
            set { this.formatting = value; }
        }

        public List<TermMapping> Mappings
        {
            get { return this.mappings; }
            set { this.mappings = value; }
        }

        public CodePhrase Language
        {
            get { return this.language; }
            set { this.language = value; }
        }

        public CodePhrase Encoding
        {
            get { return this.encoding; }
            set { this.encoding = value; }
        }

        public override bool Equals(object obj)
        {
            DvText other = obj as DvText;
            // The exact-type test keeps a DvText from equalling a DvCodedText with the same value,
            // and it lets DvCodedText.Equals cast obj safely after calling this method.
            return other != null && other.GetType() == this.GetType() && other.value == this.value;
        }

        public override int GetHashCode()
        {
            // Hashes the value alone; DvCodedText hashes its defining code instead, because its
            // Equals also compares that code.
            return this.value == null ? 0 : this.value.GetHashCode();
        }

        public override string ToString()
        {
            // Returns null when no value was set.
            return this.value;
        }
    }
}
