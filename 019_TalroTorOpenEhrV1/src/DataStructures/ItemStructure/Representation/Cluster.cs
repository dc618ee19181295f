namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation
{
    /// <summary>
    /// The openEHR CLUSTER: a group of items.
    /// </summary>
    public partial class Cluster : Item
    {
        public Support.Assumed.List<Item> Items { get; set; }
    }
}
