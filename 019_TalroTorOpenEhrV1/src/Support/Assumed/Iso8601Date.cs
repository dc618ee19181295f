/*
 * Holds an ISO 8601 date string checked against the shared date-time pattern; the constructor
 * requires ValidIso8601Date, and ToString returns the string unchanged.
 */
using System;
using System.Text.RegularExpressions;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Assumed
{
    /// <summary>
    /// An ISO 8601 calendar date, complete or partial: "yyyy-mm-dd", "yyyy-mm", "yyyy", or the
    /// basic forms without separators.
    /// </summary>
    public class Iso8601Date
    {
        private readonly string value;

        public Iso8601Date(string value)
        {
            Check.Require(ValidIso8601Date(value), value + " must be a valid ISO 8601 date");
            this.value = value;
        }

        public static bool ValidIso8601Date(string value)
        {
            if (value == null)
                return false;
            Match match = new IsoDateTimePattern().Match(value);
            // A match that captured hours or a time zone is a date time, not a date; ValidDay then
            // rejects days past the month's end, such as 2021-02-29.
            return match.Success && !match.Groups["hh"].Success && !match.Groups["tZone"].Success
                && Iso8601DateTime.ValidDay(match);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
