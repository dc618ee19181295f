/*
 * Keeps an ISO 8601 duration as its string and orders durations by the seconds that
 * Iso8601Duration computes from each string. Both strings are parsed again on every comparison.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime
{
    /// <summary>
    /// A duration as an ISO 8601 duration string, e.g. "P1DT2H". Durations are ordered by their
    /// length in seconds.
    /// </summary>
    public class DvDuration : DvAmount<DvDuration>
    {
        private string value;

        public DvDuration()
        {
        }

        public DvDuration(string value)
        {
            // The instance is discarded; the call only has Iso8601Duration process the string
            // before it is stored, so whatever it does with a bad string happens here.
            new Iso8601Duration(value);
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override int CompareTo(object obj)
        {
            DvDuration other = obj as DvDuration;
            Check.Require(other != null, "a duration is comparable only to a duration");
            return new Iso8601Duration(this.value).Seconds.CompareTo(new Iso8601Duration(other.value).Seconds);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
