using System.Globalization;
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime
{
    /// <summary>
    /// A point in time as an ISO 8601 date time string, complete or partial. Date times are
    /// ordered by the instant they stand for.
    /// </summary>
    public class DvDateTime : DvQuantified<DvDateTime>
    {
        private string value;

        /// <summary>
        /// The current date and time, with the local time zone offset.
        /// </summary>
        public DvDateTime()
            : this(System.DateTime.Now)
        {
        }

        public DvDateTime(string value)
        {
            Check.Require(Iso8601DateTime.ValidIso8601DateTime(value), value + " must be a valid ISO 8601 date time");
            this.value = value;
        }

        /// <summary>
        /// The date time in extended form, to the second, with "Z" for a UTC value and the local
        /// offset otherwise.
        /// </summary>
        public DvDateTime(System.DateTime dateTime)
            : this(dateTime.ToString(dateTime.Kind == System.DateTimeKind.Utc ? "yyyy-MM-dd'T'HH:mm:ss'Z'" : "yyyy-MM-dd'T'HH:mm:sszzz",
                CultureInfo.InvariantCulture))
        {
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public static System.DateTime ToDateTime(DvDateTime dateTime)
        {
            Check.Require(dateTime != null, "dateTime must not be null");
            return Iso8601DateTime.ToDateTime(dateTime.value);
        }

        public override int CompareTo(object obj)
        {
            DvDateTime other = obj as DvDateTime;
            Check.Require(other != null, "a date time is comparable only to a date time");
            return ToDateTime(this).CompareTo(ToDateTime(other));
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
