using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;

namespace TalroTor.OpenEhrV1.DataStructures.History
{
    /// <summary>
    /// The openEHR HISTORY: a series of events from an origin, periodic when it has a period.
    /// </summary>
    public partial class History<T> : Locatable where T : ItemStructure.ItemStructure
    {
        public DvDateTime Origin { get; set; }

        public DvDuration Period { get; set; }

        public DvDuration Duration { get; set; }

        public ItemStructure.ItemStructure Summary { get; set; }

        public Support.Assumed.List<Event<T>> Events { get; set; }
    }
}
