using System.Text.RegularExpressions;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Identifier of an archetype, e.g. "openEHR-EHR-OBSERVATION.blood_pressure.v1": the
    /// qualified reference model entity (originator-rm name-rm entity), the domain concept with
    /// any specialisations ("-" separated), and the version.
    /// </summary>
    public class ArchetypeId : ObjectId
    {
        private static readonly Regex pattern = new Regex(
            @"^[a-zA-Z][a-zA-Z0-9_]*-[a-zA-Z][a-zA-Z0-9_]*-[a-zA-Z][a-zA-Z0-9_]*" +
            @"\.[a-zA-Z][a-zA-Z0-9_]*(-[a-zA-Z][a-zA-Z0-9_]*)*\.v[1-9]\d*(\.\d+)*$");

        public ArchetypeId()
        {
        }

        public ArchetypeId(string value)
            : base(value)
        {
            Check.Require(IsValid(value), "invalid archetype id: " + value);
        }

        public static bool IsValid(string value)
        {
            return value != null && pattern.IsMatch(value);
        }
    }
}
