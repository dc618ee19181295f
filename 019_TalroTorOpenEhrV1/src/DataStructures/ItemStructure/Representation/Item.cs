using TalroTor.OpenEhrV1.Common.Archetyped;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation
{
    /// <summary>
    /// The openEHR ITEM: a cluster or an element of an item structure.
    /// </summary>
    public abstract partial class Item : Locatable
    {
    }
}
