namespace TemplateTool.Export
{
    /// <summary>
    /// All types that can be exported
    /// </summary>
    public enum ExportType
    {
        /// <summary>
        /// Select folder to export .opt files only.
        /// </summary>
        ExportOptOnly,
        /// <summary>
        /// Export to TDS file
        /// </summary>
        ExportTds,
        /// <summary>
        /// Export to TDO file
        /// </summary>
        ExportTdo,
        /// <summary>
        /// Export all stuff to OFM files
        /// </summary>
        ExportOfm,
        /// <summary>
        /// Export to HTML tree view file
        /// </summary>
        ExportTreeHtml,
        /// <summary>
        /// Export to HTML tabular view file
        /// </summary>
        ExportTabularHtml,
        /// <summary>
        /// Exprt to CSV file
        /// </summary>
        ExportCsv,
        /// <summary>
        /// Export templates/archetypes as xml to folders.
        /// </summary>
        ExportTemplateFileSet,
    }

}
