using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Composition.Content.Entry
{
    /// <summary>
    /// The openEHR ENTRY: one clinical statement about a subject, in a language and encoding,
    /// by a provider.
    /// </summary>
    public abstract partial class Entry : ContentItem
    {
        public CodePhrase Language { get; set; }

        public CodePhrase Encoding { get; set; }

        public PartyProxy Subject { get; set; }

        public PartyProxy Provider { get; set; }

        public Support.Assumed.List<Participation> OtherParticipations { get; set; }

        public ObjectRef WorkflowId { get; set; }
    }
}
