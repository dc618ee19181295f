using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR CARE_ENTRY: an entry of the care process, with the protocol followed and the
    /// guideline behind it.
    /// </summary>
    public abstract partial class CareEntry : Entry
    {
        public ItemStructure Protocol { get; set; }

        public ObjectRef GuidelineId { get; set; }
    }
}
