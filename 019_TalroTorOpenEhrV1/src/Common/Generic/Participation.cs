using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR PARTICIPATION: a party taking part in an activity, in a function and mode,
    /// over a time.
    /// </summary>
    public partial class Participation : RmType
    {
        public DvText Function { get; set; }

        public PartyProxy Performer { get; set; }

        public DvInterval<DvDateTime> Time { get; set; }

        public DvCodedText Mode { get; set; }
    }
}
