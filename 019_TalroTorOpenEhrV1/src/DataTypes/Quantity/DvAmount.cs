using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A quantified value that can be added and subtracted, with an optional accuracy (a plus or
    /// minus amount, or a percentage). An accuracy of -1 means none was given.
    /// </summary>
    public abstract class DvAmount<T> : DvQuantified<T>
        where T : DvAmount<T>
    {
        private float accuracy = -1f;
        private bool accuracyIsPercent;

        protected DvAmount()
        {
        }

        protected DvAmount(DvInterval<T> normalRange, List<ReferenceRange<T>> otherReferenceRanges, string magnitudeStatus,
            float accuracy, bool accuracyIsPercent)
            : base(normalRange, otherReferenceRanges, magnitudeStatus)
        {
            this.accuracy = accuracy;
            this.accuracyIsPercent = accuracyIsPercent;
        }

        public float Accuracy
        {
            get { return this.accuracy; }
            set { this.accuracy = value; }
        }

        public bool AccuracyIsPercent
        {
            get { return this.accuracyIsPercent; }
            set { this.accuracyIsPercent = value; }
        }
    }
}
