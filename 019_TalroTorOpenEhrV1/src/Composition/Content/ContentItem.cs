using TalroTor.OpenEhrV1.Common.Archetyped;

namespace TalroTor.OpenEhrV1.Composition.Content
{
    /// <summary>
    /// The openEHR CONTENT_ITEM: a section or an entry of a composition's content.
    /// </summary>
    public abstract partial class ContentItem : Locatable
    {
    }
}
