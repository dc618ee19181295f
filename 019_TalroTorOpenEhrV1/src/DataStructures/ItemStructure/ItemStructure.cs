using TalroTor.OpenEhrV1.Common.Archetyped;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure
{
    /// <summary>
    /// The openEHR ITEM_STRUCTURE: the data of an entry, event or context, in one of the
    /// tree, list, table or single shapes.
    /// </summary>
    public abstract partial class ItemStructure : Locatable
    {
    }
}
