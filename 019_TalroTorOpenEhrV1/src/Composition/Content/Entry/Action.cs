using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR ACTION: something done, at a time, and the step of the instruction state
    /// machine it took.
    /// </summary>
    public partial class Action : CareEntry
    {
        public DvDateTime Time { get; set; }

        public ItemStructure Description { get; set; }

        public IsmTransition IsmTransition { get; set; }

        public InstructionDetails InstructionDetails { get; set; }
    }
}
