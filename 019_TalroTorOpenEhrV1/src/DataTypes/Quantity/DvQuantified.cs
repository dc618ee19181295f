using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// An ordered value with a magnitude. MagnitudeStatus qualifies it: "=", "&lt;", "&gt;",
    /// "&lt;=", "&gt;=", "~", or none.
    /// </summary>
    public abstract class DvQuantified<T> : DvOrdered<T>
        where T : DvQuantified<T>
    {
        private string magnitudeStatus;

        protected DvQuantified()
        {
        }

        protected DvQuantified(DvInterval<T> normalRange, List<ReferenceRange<T>> otherReferenceRanges, string magnitudeStatus)
            : base(normalRange, otherReferenceRanges)
        {
            this.magnitudeStatus = magnitudeStatus;
        }

        public string MagnitudeStatus
        {
            get { return this.magnitudeStatus; }
            set { this.magnitudeStatus = value; }
        }
    }
}
