using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Assumed
{
    /// <summary>
    /// An ISO 8601 time of day: "hh:mm:ss[,sss][Z|+hh[mm]]", with minutes and seconds optional,
    /// or the basic form without separators.
    /// </summary>
    public class Iso8601Time
    {
        private readonly string value;

        public Iso8601Time(string value)
        {
            Check.Require(ValidIso8601Time(value), value + " must be a valid ISO 8601 time");
            this.value = value;
        }

        public static bool ValidIso8601Time(string value)
        {
            return value != null && new IsoTimePattern().IsMatch(value);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
