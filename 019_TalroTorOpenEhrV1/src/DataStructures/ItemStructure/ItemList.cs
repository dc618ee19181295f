using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure
{
    /// <summary>
    /// The openEHR ITEM_LIST: an ordered list of elements.
    /// </summary>
    public partial class ItemList : ItemStructure
    {
        public Support.Assumed.List<Element> Items { get; set; }
    }
}
