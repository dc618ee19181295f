using TalroTor.OpenEhrV1.DataStructures.ItemStructure;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR EVALUATION: an opinion, assessment or plan about the subject.
    /// </summary>
    public partial class Evaluation : CareEntry
    {
        public ItemStructure Data { get; set; }
    }
}
