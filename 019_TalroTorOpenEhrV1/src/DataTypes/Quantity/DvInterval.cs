using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Basic;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// An interval of ordered values. An unbounded side has no limit; the limits of a bounded
    /// interval must be in order.
    /// </summary>
    public class DvInterval<T> : DataValue
        where T : DvOrdered<T>
    {
        private T lower;
        private T upper;
        private bool lowerIncluded;
        private bool upperIncluded;
        private bool lowerUnbounded;
        private bool upperUnbounded;

        public DvInterval()
        {
        }

        /// <summary>
        /// The interval from lower to upper; a side given as unbounded keeps no limit.
        /// </summary>
        public DvInterval(T lower, bool lowerIncluded, bool lowerUnbounded, T upper, bool upperIncluded, bool upperUnbounded)
        {
            Check.Require(lowerUnbounded || lower != null, "a bounded lower side needs a lower limit");
            Check.Require(upperUnbounded || upper != null, "a bounded upper side needs an upper limit");
            this.lowerUnbounded = lowerUnbounded;
            this.upperUnbounded = upperUnbounded;
            this.lower = lowerUnbounded ? null : lower;
            this.upper = upperUnbounded ? null : upper;
            this.lowerIncluded = !lowerUnbounded && lowerIncluded;
            this.upperIncluded = !upperUnbounded && upperIncluded;
            Check.Require(this.lower == null || this.upper == null || this.lower.CompareTo(this.upper) <= 0,
                "lower limit must not be greater than upper limit");
        }

        /// <summary>
        /// The interval of the one value on each bounded side: the point value itself when both
        /// sides are bounded, otherwise everything up to or from it.
        /// </summary>
        public DvInterval(T value, bool included, bool lowerUnbounded, bool upperUnbounded)
            : this(value, included, lowerUnbounded, value, included, upperUnbounded)
        {
        }

        public T Lower
        {
            get { return this.lower; }
            set { this.lower = value; }
        }

        public T Upper
        {
            get { return this.upper; }
            set { this.upper = value; }
        }

        public bool LowerIncluded
        {
            get { return this.lowerIncluded; }
            set { this.lowerIncluded = value; }
        }

        public bool UpperIncluded
        {
            get { return this.upperIncluded; }
            set { this.upperIncluded = value; }
        }

        public bool LowerUnbounded
        {
            get { return this.lowerUnbounded; }
            set { this.lowerUnbounded = value; }
        }

        public bool UpperUnbounded
        {
            get { return this.upperUnbounded; }
            set { this.upperUnbounded = value; }
        }

        /// <summary>
        /// True when the value lies within the interval, limits counted only where included.
        /// </summary>
        public bool Has(T value)
        {
            Check.Require(value != null, "value must not be null");
            if (!this.lowerUnbounded)
            {
                int lowerOrder = value.CompareTo(this.lower);
                if (lowerOrder < 0 || (lowerOrder == 0 && !this.lowerIncluded))
                    return false;
            }
            if (!this.upperUnbounded)
            {
                int upperOrder = value.CompareTo(this.upper);
                if (upperOrder > 0 || (upperOrder == 0 && !this.upperIncluded))
                    return false;
            }
            return true;
        }
    }
}
