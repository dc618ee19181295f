using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Assumed
{
    /// <summary>
    /// An ISO 8601 duration, "PnYnMnWnDTnHnMnS" with each part optional but at least one given,
    /// seconds possibly with a fraction.
    /// </summary>
    public class Iso8601Duration
    {
        private static readonly Regex pattern = new Regex(
            @"^P(?!$)((?<y>\d+)Y)?((?<mo>\d+)M)?((?<w>\d+)W)?((?<d>\d+)D)?" +
            @"(T(?=\d)((?<h>\d+)H)?((?<mi>\d+)M)?((?<s>\d+([.,]\d+)?)S)?)?$");

        // Average lengths the openEHR specification uses to compare durations with years or months.
        private const double SecondsInDay = 86400;
        private const double DaysInYear = 365.24;
        private const double DaysInMonth = 30.42;

        private readonly string value;
        private readonly double seconds;

        public Iso8601Duration(string value)
        {
            Check.Require(value != null, "duration must not be null");
            Match match = pattern.Match(value);
            Check.Require(match.Success, value + " must be a valid ISO 8601 duration");
            this.value = value;
            this.seconds = Part(match, "y") * DaysInYear * SecondsInDay + Part(match, "mo") * DaysInMonth * SecondsInDay
                + (Part(match, "w") * 7 + Part(match, "d")) * SecondsInDay
                + Part(match, "h") * 3600 + Part(match, "mi") * 60 + Part(match, "s");
        }

        private static double Part(Match match, string group)
        {
            Group part = match.Groups[group];
            return part.Success ? double.Parse(part.Value.Replace(',', '.'), CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        /// Length of the duration in seconds, the magnitude durations are ordered by.
        /// </summary>
        internal double Seconds
        {
            get { return this.seconds; }
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
