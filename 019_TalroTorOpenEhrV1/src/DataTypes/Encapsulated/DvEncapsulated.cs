using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.DataTypes.Encapsulated
{
    /// <summary>
    /// Data in a form not interpreted by openEHR (multimedia, parsable text), with the character
    /// set and language of any text in it.
    /// </summary>
    public abstract class DvEncapsulated : DataValue
    {
        private CodePhrase charset;
        private CodePhrase language;

        protected DvEncapsulated()
        {
        }

        protected DvEncapsulated(CodePhrase charset, CodePhrase language)
        {
            this.charset = charset;
            this.language = language;
        }

        public CodePhrase Charset
        {
            get { return this.charset; }
            set { this.charset = value; }
        }

        public CodePhrase Language
        {
            get { return this.language; }
            set { this.language = value; }
        }
    }
}
