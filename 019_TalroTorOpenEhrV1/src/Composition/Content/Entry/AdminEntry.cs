using TalroTor.OpenEhrV1.DataStructures.ItemStructure;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR ADMIN_ENTRY: administrative information of the care process.
    /// </summary>
    public partial class AdminEntry : Entry
    {
        public ItemStructure Data { get; set; }
    }
}
