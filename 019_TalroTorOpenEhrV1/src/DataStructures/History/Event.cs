using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;

namespace TalroTor.OpenEhrV1.DataStructures.History
{
    /// <summary>
    /// The openEHR EVENT: data and state at a time of a history.
    /// </summary>
    public abstract partial class Event<T> : Locatable where T : ItemStructure.ItemStructure
    {
        public DvDateTime Time { get; set; }

        public T Data { get; set; }

        public ItemStructure.ItemStructure State { get; set; }
    }
}
