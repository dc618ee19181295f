using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure
{
    /// <summary>
    /// The openEHR ITEM_TABLE: a table whose rows are clusters of the column elements.
    /// </summary>
    public partial class ItemTable : ItemStructure
    {
        public Support.Assumed.List<Cluster> Rows { get; set; }
    }
}
