using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR INSTRUCTION_DETAILS: the instruction and activity an action carries out.
    /// </summary>
    public partial class InstructionDetails : Pathable
    {
        public LocatableRef InstructionId { get; set; }

        public string ActivityId { get; set; }

        public ItemStructure WfDetails { get; set; }
    }
}
