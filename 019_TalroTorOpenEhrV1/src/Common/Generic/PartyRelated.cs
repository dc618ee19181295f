using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR PARTY_RELATED: a party identified by its relationship to the subject.
    /// </summary>
    public partial class PartyRelated : PartyIdentified
    {
        public DvCodedText Relationship { get; set; }
    }
}
