using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Composition
{
    /// <summary>
    /// The openEHR COMPOSITION: the content committed to the record by one clinical encounter or
    /// document, with its composer, language, territory, category and the context of the event
    /// it records.
    /// </summary>
    public partial class Composition : Locatable, IComposition
    {
        /// <summary>
        /// The openEHR code of the "persistent" composition category.
        /// </summary>
        private const string PersistentCategoryCode = "431";

        public CodePhrase Language { get; set; }

        public CodePhrase Territory { get; set; }

        public DvCodedText Category { get; set; }

        public PartyProxy Composer { get; set; }

        public EventContext Context { get; set; }

        public Support.Assumed.List<ContentItem> Content { get; set; }

        /// <summary>
        /// True for a composition of the persistent category, which holds information that stays
        /// true over time rather than recording one event.
        /// </summary>
        public bool IsPersistent()
        {
            return Category != null && Category.DefiningCode != null
                && Category.DefiningCode.CodeString == PersistentCategoryCode;
        }
    }
}
