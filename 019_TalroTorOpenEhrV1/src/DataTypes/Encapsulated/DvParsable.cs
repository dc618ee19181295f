/*
 * Pairs a text value with the name of the formalism it is written in. The constructor accepts an
 * empty value but requires a non-empty formalism.
 */
using DesignByContract;

namespace TalroTor.OpenEhrV1.DataTypes.Encapsulated
{
    /// <summary>
    /// Text in a formal syntax named by Formalism, e.g. a timing specification.
    /// </summary>
    public class DvParsable : DvEncapsulated
    {
        private string value;
        private string formalism;

        public DvParsable()
        {
        }

        /// <summary>
        /// Only value and formalism are set here, so Charset and Language stay null until they are
        /// set.
        /// </summary>
        public DvParsable(string value, string formalism)
        {
            Check.Require(value != null, "value must not be null");
            Check.Require(!string.IsNullOrEmpty(formalism), "formalism must not be null or empty");
            this.value = value;
            this.formalism = formalism;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public string Formalism
        {
            get { return this.formalism; }
            set { this.formalism = value; }
        }
    }
}
