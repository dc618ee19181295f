using System;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity
{
    /// <summary>
    /// A value with a total order among values it is strictly comparable to, optionally with a
    /// normal range, other reference ranges and a normal status.
    /// </summary>
    public abstract class DvOrdered<T> : DataValue, IComparable
        where T : DvOrdered<T>
    {
        private DvInterval<T> normalRange;
        private List<ReferenceRange<T>> otherReferenceRanges;
        private CodePhrase normalStatus;

        protected DvOrdered()
        {
        }

        protected DvOrdered(DvInterval<T> normalRange, List<ReferenceRange<T>> otherReferenceRanges)
        {
            this.normalRange = normalRange;
            this.otherReferenceRanges = otherReferenceRanges;
        }

        public DvInterval<T> NormalRange
        {
            get { return this.normalRange; }
            set { this.normalRange = value; }
        }

        public List<ReferenceRange<T>> OtherReferenceRanges
        {
            get { return this.otherReferenceRanges; }
            set { this.otherReferenceRanges = value; }
        }

        public CodePhrase NormalStatus
        {
            get { return this.normalStatus; }
            set { this.normalStatus = value; }
        }

        /// <summary>
        /// Orders this value against another value of the same type it is strictly comparable to;
        /// anything else is refused.
        /// </summary>
        public abstract int CompareTo(object obj);
    }
}
