namespace TemplateTool.FormDesigner
{
    /// <summary>
    /// Format of the stored resource file on disk
    /// </summary>
    public enum ResourceFileFormat
    {
        /// <summary>
        /// Binary file
        /// </summary>
        Binary,
        /// <summary>
        /// XML file
        /// </summary>
        Xml
    }
}
