/*
 * Abstract base that holds the settings shared by the tabular and hierarchical HTML exports, both
 * passed straight through to the application settings. The terminology path uses the same settings
 * key as the CSV export and has no setter.
 */
using System.ComponentModel;

namespace TemplateTool.Export
    {
    public abstract class HtmlExportSettings : ExportSettings
        {
        #region properties

        [Description("Relative path to the openEHR terminology data from execution folder"),
        Category("Html Export")]
        public string TerminologyDataPath
            {
            get
                {
                return Properties.Settings.Default.TerminologyPath;
                }
            }

        [Description("HTML relative path to images folder"),
        Category("Html Export")]
        public string RelativeHtmlImagesPath
            {
            get
                {
                return Properties.Settings.Default.HtmlImagesPath;
                }
            set
                {
                Properties.Settings.Default.HtmlImagesPath = value;
                }
            }
        #endregion
        }
    }
