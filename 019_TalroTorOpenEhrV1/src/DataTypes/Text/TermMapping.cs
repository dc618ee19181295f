namespace TalroTor.OpenEhrV1.DataTypes.Text
{
    /// <summary>
    /// A mapping of a text to a code of another terminology. Match tells how the target relates
    /// to the text: '&gt;' broader, '=' equivalent, '&lt;' narrower, '?' unknown.
    /// </summary>
    public class TermMapping
    {
        private CodePhrase target;
        private char match;
        private DvCodedText purpose;

        public TermMapping()
        {
        }

        public CodePhrase Target
        {
            get { return this.target; }
            set { this.target = value; }
        }

        public char Match
        {
            get { return this.match; }
            set { this.match = value; }
        }

        public DvCodedText Purpose
        {
            get { return this.purpose; }
            set { this.purpose = value; }
        }
    }
}
