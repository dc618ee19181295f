using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.AM.Archetype
{
    /// <summary>
    /// The openEHR ARCHETYPE: the constraint definition of one clinical concept, identified by
    /// its archetype id.
    /// </summary>
    public partial class Archetype
    {
        public ArchetypeId ArchetypeId { get; set; }

        public CComplexObject Definition { get; set; }
    }
}
