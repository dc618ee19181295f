/*
 * Holds a whole-number count as a long, with the range, accuracy and magnitude status handled by
 * its bases. Counts are ordered by magnitude alone and print as the status followed by the number.
 */
using System.Globalization;
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A count of things, a whole number.
    /// </summary>
    public class DvCount : DvAmount<DvCount>
    {
        private long magnitude;

        public DvCount()
        {
        }

        /// <summary>
        /// Passes -1 as the accuracy, the base's mark for no accuracy given, and gives no ranges
        /// and no status.
        /// </summary>
        public DvCount(long magnitude)
            : this(magnitude, null, null, -1f, false, null)
        {
        }

        public DvCount(long magnitude, DvInterval<DvCount> normalRange)
            : this(magnitude, normalRange, null, -1f, false, null)
        {
        }

        public DvCount(long magnitude, DvInterval<DvCount> normalRange, List<ReferenceRange<DvCount>> otherReferenceRanges,
            float accuracy, bool accuracyIsPercent, string magnitudeStatus)
            : base(normalRange, otherReferenceRanges, magnitudeStatus, accuracy, accuracyIsPercent)
        {
            this.magnitude = magnitude;
        }

        public long Magnitude
        {
            get { return this.magnitude; }
            set { this.magnitude = value; }
        }

        public override int CompareTo(object obj)
        {
            DvCount other = obj as DvCount;
            Check.Require(other != null, "a count is comparable only to a count");
            return this.magnitude.CompareTo(other.magnitude);
        }

        public override string ToString()
        {
            // For example, status "<" and magnitude 5 give "<5", and a null status adds nothing to
            // the string. The invariant culture keeps the digits free of local formatting.
            return MagnitudeStatus + this.magnitude.ToString(CultureInfo.InvariantCulture);
        }
    }
}
