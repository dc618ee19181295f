using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure
{
    /// <summary>
    /// The openEHR ITEM_SINGLE: a structure of one element.
    /// </summary>
    public partial class ItemSingle : ItemStructure
    {
        public Element Item { get; set; }
    }
}
