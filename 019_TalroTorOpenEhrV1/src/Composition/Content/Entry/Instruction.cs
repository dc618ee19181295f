using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR INSTRUCTION: an order of activities to be carried out, with its narrative.
    /// </summary>
    public partial class Instruction : CareEntry
    {
        public DvText Narrative { get; set; }

        public Support.Assumed.List<Activity> Activities { get; set; }
    }
}
