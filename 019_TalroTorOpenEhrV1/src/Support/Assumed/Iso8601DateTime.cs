using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Assumed
{
    /// <summary>
    /// An ISO 8601 date and time, "yyyy-mm-ddThh:mm:ss[,sss][Z|+hh[:mm]]" (later parts may be
    /// left out), or the basic form without separators.
    /// </summary>
    public class Iso8601DateTime
    {
        private readonly string value;

        public Iso8601DateTime(string value)
        {
            Check.Require(ValidIso8601DateTime(value), value + " must be a valid ISO 8601 date time");
            this.value = value;
        }

        public static bool ValidIso8601DateTime(string value)
        {
            if (value == null)
                return false;
            Match match = new IsoDateTimePattern().Match(value);
            return match.Success && ValidDay(match);
        }

        /// <summary>
        /// The day, where given, must exist in its month (29 February only in leap years).
        /// </summary>
        internal static bool ValidDay(Match match)
        {
            if (!match.Groups["dd"].Success)
                return true;
            int year = int.Parse(match.Groups["yyyy"].Value, CultureInfo.InvariantCulture);
            int month = int.Parse(match.Groups["mm"].Value, CultureInfo.InvariantCulture);
            return year >= 1 && int.Parse(match.Groups["dd"].Value, CultureInfo.InvariantCulture) <= DateTime.DaysInMonth(year, month);
        }

        /// <summary>
        /// The date time the string stands for; missing parts are the earliest possible (month 1,
        /// day 1, 00:00:00). With a time zone the result is in UTC, without one its kind is
        /// unspecified.
        /// </summary>
        public static DateTime ToDateTime(string value)
        {
            Check.Require(ValidIso8601DateTime(value), value + " must be a valid ISO 8601 date time");
            Match match = new IsoDateTimePattern().Match(value);
            DateTime result = new DateTime(Part(match, "yyyy", 1), Part(match, "mm", 1), Part(match, "dd", 1),
                Part(match, "hh", 0), Part(match, "min", 0), Part(match, "ss", 0), DateTimeKind.Unspecified);
            if (match.Groups["sss"].Success)
                result = result.AddTicks((long)Math.Round(double.Parse("0." + match.Groups["sss"].Value.Substring(1),
                    CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond));
            if (match.Groups["utc"].Success)
                return DateTime.SpecifyKind(result, DateTimeKind.Utc);
            if (match.Groups["gmt"].Success)
            {
                TimeSpan offset = new TimeSpan(Part(match, "zhh", 0), Part(match, "zmm", 0), 0);
                if (match.Groups["tD"].Value == "-")
                    offset = offset.Negate();
                return DateTime.SpecifyKind(result - offset, DateTimeKind.Utc);
            }
            return result;
        }

        private static int Part(Match match, string group, int missing)
        {
            Group part = match.Groups[group];
            return part.Success ? int.Parse(part.Value, CultureInfo.InvariantCulture) : missing;
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
