using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Composition
{
    /// <summary>
    /// The openEHR EVENT_CONTEXT: the clinical encounter a composition records: when and where,
    /// in which setting, at which facility and with whom.
    /// </summary>
    public partial class EventContext : Pathable
    {
        public DvDateTime StartTime { get; set; }

        public DvDateTime EndTime { get; set; }

        public string Location { get; set; }

        public DvCodedText Setting { get; set; }

        public DataStructures.ItemStructure.ItemStructure OtherContext { get; set; }

        public PartyIdentified HealthCareFacility { get; set; }

        public Support.Assumed.List<Participation> Participations { get; set; }
    }
}
