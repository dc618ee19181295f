using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A range of an ordered value with a meaning, e.g. "normal", "critical", "therapeutic".
    /// </summary>
    public class ReferenceRange<T>
        where T : DvOrdered<T>
    {
        private DvText meaning;
        private DvInterval<T> range;

        public ReferenceRange()
        {
        }

        public DvText Meaning
        {
            get { return this.meaning; }
            set { this.meaning = value; }
        }

        public DvInterval<T> Range
        {
            get { return this.range; }
            set { this.range = value; }
        }
    }
}
