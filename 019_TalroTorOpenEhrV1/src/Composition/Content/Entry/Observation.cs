using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR OBSERVATION: what was observed or measured, as a history of events.
    /// </summary>
    public partial class Observation : CareEntry
    {
        public History<ItemStructure> Data { get; set; }
    }
}
