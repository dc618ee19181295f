/*
 * Exposes the Template Data Schema export options as property-grid entries whose values live in
 * the application's persisted settings rather than in the object. The XslTransform getter works on
 * a cached copy: on first use, or when the chosen transform file has vanished, it picks a
 * transform, then writes the choice back to settings and saves it.
 */
using System.ComponentModel;

namespace TemplateTool.Export
{
    /// <summary>
    /// Settings for exporting as a Template Data Schema.
    /// </summary>
    public class TdsExportSettings : XmlExportSettings, ITransformExport
    {
        /// <summary>
        /// Character mapping data path
        /// </summary>
        [Description("Relative path to character mapping data from execution folder")]
        [Category("Template Data Schema")]
        public string CharacterMappingDataPath
        {
            get { return Properties.Settings.Default.CharacterMappingFile; }
            set { Properties.Settings.Default.CharacterMappingFile = value; }
        }

        /// <summary>
        /// Default Territory Code Property
        /// </summary>
        [Category("Template Data Schema")]
        [Description("Default ISO-3166-1 territory code (empty string to not specify)")]
        public string DefaultTerritoryCode
        {
            get { return Properties.Settings.Default.DefaultTerritoryCode; }
            set { Properties.Settings.Default.DefaultTerritoryCode = value; }
        }

        /// <summary>
        /// Shared by the resource picker filter and the initialisation below, so both offer the
        /// same set of transforms.
        /// </summary>
        private const string tdsPattern = "tds*.xsl";
        /// <summary>
        /// Null until the getter first runs.
        /// </summary>
        private XslTransformInfo xslTransform = null;

        /// <summary>
        /// Xsl transform file for TDS export
        /// </summary>
        [Description("TDS export transform (XSLT file name or embedded resource name)")]
        [Editor(typeof(ResourceSelectorPresenter), typeof(System.Drawing.Design.UITypeEditor))]
        [ResourceFileFilterPattern(tdsPattern)]
        [Category("Template Data Schema")]
        public XslTransformInfo XslTransform
        {
            get
            {
                // Returns true only when it had to pick a new transform. That happens when neither
                // cache nor settings hold a value, or when the held value is a file that no longer
                // exists. It picks the first matching resource whose name contains "default", else
                // the first match.
                bool initialised = XslTransformInfo.InitialiseXslTransformProperty(ref xslTransform, Properties.Settings.Default.TdsExportXslTransform, tdsPattern);
                if (initialised)
                {
                    // Persist the newly picked transform so the next run starts from it.
                    Properties.Settings.Default.TdsExportXslTransform = xslTransform;
                    Properties.Settings.Default.Save();
                }
                return xslTransform;
            }
            set
            {
                XslTransformInfo.SetXslTransformProperty(ref xslTransform, value);
                // A rejected value leaves the cache unchanged, so the old value is written back.
                // The setter does not call Save.
                Properties.Settings.Default.TdsExportXslTransform = xslTransform;
            }
        }
    }
}
