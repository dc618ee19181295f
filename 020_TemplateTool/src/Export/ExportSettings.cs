namespace TemplateTool.Export
{
    /// <summary>
    /// Settings of one kind of export, shown in the export dialog's property grid. The properties
    /// of each kind read and write the shared user settings.
    /// </summary>
    public abstract class ExportSettings
    {
    }
}
