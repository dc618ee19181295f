using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR PARTY_IDENTIFIED: a party named or identified in the record itself.
    /// </summary>
    public partial class PartyIdentified : PartyProxy
    {
        public PartyIdentified()
        {
        }

        public PartyIdentified(string name)
        {
            Name = name;
        }

        public PartyIdentified(string name, PartyRef externalRef)
            : base(externalRef)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Support.Assumed.List<DvIdentifier> Identifiers { get; set; }
    }
}
