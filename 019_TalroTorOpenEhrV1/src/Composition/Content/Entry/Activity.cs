using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR ACTIVITY: one activity of an instruction, when it is to happen, and the
    /// pattern of the archetype ids of the actions that may carry it out.
    /// </summary>
    public partial class Activity : Locatable
    {
        public ItemStructure Description { get; set; }

        public DvParsable Timing { get; set; }

        public string ActionArchetypeId { get; set; }
    }
}
