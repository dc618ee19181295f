namespace TemplateTool.FormDesigner
{
    using TalroTor.OpenEhrV1.Support.Identification;

    /// <summary>
    /// Inform that new composition has been selected for content designer.
    /// </summary>
    public delegate void CompositionChangedEventHandler(HierObjectId newVersionOwnerId);
}
