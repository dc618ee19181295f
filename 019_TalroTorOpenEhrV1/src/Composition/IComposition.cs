using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Composition
{
    /// <summary>
    /// What a COMPOSITION offers, for classes that stand for one without deriving from
    /// Composition.
    /// </summary>
    public interface IComposition : ILocatable
    {
        Support.Assumed.List<ContentItem> Content { get; }

        DvCodedText Category { get; }

        CodePhrase Territory { get; }

        EventContext Context { get; }

        PartyProxy Composer { get; }

        bool IsPersistent();
    }
}
