using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime
{
    /// <summary>
    /// A time of day as an ISO 8601 time string. Times are ordered by the time of day they stand
    /// for.
    /// </summary>
    public class DvTime : DvQuantified<DvTime>
    {
        private string value;

        public DvTime()
        {
        }

        public DvTime(string value)
        {
            Check.Require(Iso8601Time.ValidIso8601Time(value), value + " must be a valid ISO 8601 time");
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override int CompareTo(object obj)
        {
            DvTime other = obj as DvTime;
            Check.Require(other != null, "a time is comparable only to a time");
            return OnOneDay(this.value).CompareTo(OnOneDay(other.value));
        }

        /// <summary>
        /// The time placed on one day, in the same (basic or extended) form, as a date time.
        /// </summary>
        private static System.DateTime OnOneDay(string time)
        {
            return Iso8601DateTime.ToDateTime((time.Contains(":") ? "2000-01-01T" : "20000101T") + time);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
