using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime
{
    /// <summary>
    /// A date as an ISO 8601 date string, complete or partial. Dates are ordered by the day they
    /// stand for (a partial date by its first day).
    /// </summary>
    public class DvDate : DvQuantified<DvDate>
    {
        private string value;

        public DvDate()
        {
        }

        public DvDate(string value)
        {
            Check.Require(Iso8601Date.ValidIso8601Date(value), value + " must be a valid ISO 8601 date");
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override int CompareTo(object obj)
        {
            DvDate other = obj as DvDate;
            Check.Require(other != null, "a date is comparable only to a date");
            return Iso8601DateTime.ToDateTime(this.value).CompareTo(Iso8601DateTime.ToDateTime(other.value));
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
