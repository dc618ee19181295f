using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.DataStructures.History
{
    /// <summary>
    /// The openEHR INTERVAL_EVENT: an event over the width before its time, its data taken by
    /// the math function (mean, maximum ...) over the samples.
    /// </summary>
    public partial class IntervalEvent<T> : Event<T> where T : ItemStructure.ItemStructure
    {
        public DvDuration Width { get; set; }

        public int SampleCount { get; set; }

        public DvCodedText MathFunction { get; set; }
    }
}
