using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure
{
    /// <summary>
    /// The openEHR ITEM_TREE: a hierarchy of clusters and elements.
    /// </summary>
    public partial class ItemTree : ItemStructure
    {
        public Support.Assumed.List<Item> Items { get; set; }
    }
}
