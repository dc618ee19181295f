namespace TalroTor.OpenEhrV1.Composition.Content.Navigation
{
    /// <summary>
    /// The openEHR SECTION: a heading grouping content items.
    /// </summary>
    public partial class Section : ContentItem
    {
        public Support.Assumed.List<ContentItem> Items { get; set; }
    }
}
