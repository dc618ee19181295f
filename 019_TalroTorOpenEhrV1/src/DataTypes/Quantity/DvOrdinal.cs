using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A rank on an ordinal scale: a whole number with a coded symbol, e.g. 2 "moderate". Ordinals
    /// of the same scale are ordered by their number.
    /// </summary>
    public class DvOrdinal : DvOrdered<DvOrdinal>
    {
        private int value;
        private DvCodedText symbol;

        public DvOrdinal()
        {
        }

        public DvOrdinal(int value, DvCodedText symbol, DvInterval<DvOrdinal> normalRange,
            List<ReferenceRange<DvOrdinal>> otherReferenceRanges)
            : base(normalRange, otherReferenceRanges)
        {
            Check.Require(symbol != null, "symbol must not be null");
            this.value = value;
            this.symbol = symbol;
        }

        public int Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public DvCodedText Symbol
        {
            get { return this.symbol; }
            set { this.symbol = value; }
        }

        public override int CompareTo(object obj)
        {
            DvOrdinal other = obj as DvOrdinal;
            Check.Require(other != null, "an ordinal is comparable only to an ordinal");
            return this.value.CompareTo(other.value);
        }

        /// <summary>
        /// The number and the symbol, "value|terminology::code|text|".
        /// </summary>
        public override string ToString()
        {
            return this.value + "|" + this.symbol;
        }
    }
}
