using System.ComponentModel;

namespace TemplateTool.Export
{
    /// <summary>
    /// Settings for exporting as a Template File Set.
    /// </summary>
    public class TemplateFileSetExportSettings : ExportSettings
    {
        /// <summary>
        /// No setter exists, so every export uses this format.
        /// </summary>
        private string archiveFormat = "zip";

        /// <summary>
        /// Output archive format type
        /// </summary>
        [Description("File format used to store template and archetype files in.")]
        [Category("Export")]
        [DisplayName("File Format")]
        public string ArchiveFormat
        {
            // Read-only; the property grid shows it but cannot change it.
            get { return archiveFormat; }
        }
    }
}
