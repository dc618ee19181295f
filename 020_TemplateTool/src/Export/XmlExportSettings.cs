namespace TemplateTool.Export
{
    /// <summary>
    /// Settings of the exports that write XML (the operational template and the template data
    /// schema).
    /// </summary>
    public abstract class XmlExportSettings : ExportSettings
    {
    }
}
