/*
 * Exposes CSV export options for a property grid, and each value reads or writes the application's
 * shared settings directly. The terminology and unit data paths use the same settings keys as the
 * HTML and TDO export settings, so editing one changes all of them. XslTransform keeps a cached
 * transform for each instance. XslTransformInfo fills that cache from the stored setting and the
 * csv*.xsl pattern, and settings are saved only when that initialisation reports it filled the
 * value.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace TemplateTool.Export
    {
    public class CsvExportSettings : ExportSettings, ITransformExport
        {
        /// <summary>
        /// Pattern passed to the transform initialisation. The ResourceFileFilterPattern attribute
        /// on XslTransform repeats it for the dropdown editor, so both should name the same set of
        /// stylesheets.
        /// </summary>
        private const string csvPattern = "csv*.xsl";
        /// <summary>
        /// Cached transform for this instance, filled on the first read of XslTransform and
        /// replaced by its setter.
        /// </summary>
        private XslTransformInfo xslTransform;

        #region properties
        [Category("CSV Export Settings"),
        Description("Relative path to the openEHR terminology data from execution folder")]
        public string TerminologyDataPath
            {
            get
                {
                return Properties.Settings.Default.TerminologyPath;
                }
            }

        [Category("CSV Export Settings"),
        Description("Relative path to property unit data from execution folder")]
        public string UnitPropertyDataPath
            {
            get
                {
                return Properties.Settings.Default.PropertyDataXmlPath;
                }
            set
                {
                Properties.Settings.Default.PropertyDataXmlPath = value;
                }
            }
  
        [Description("CSV export template owner text"),
        Category("CSV Export Settings")]
        public string TemplateOwnerText
            {
            get
                {
                return Properties.Settings.Default.CsvTemplateOwnerText;
                }
            set
                {
                Properties.Settings.Default.CsvTemplateOwnerText = value;
                }
            }

        [Description("CSV export template copyright text"),
        Category("CSV Export Settings")]
        public string CopyrightText
            {
            get
                {
                return Properties.Settings.Default.CsvCopyrightText;
                }
            set
                {
                Properties.Settings.Default.CsvCopyrightText = value;
                }
            }

        [Category("CSV Export Settings"),
        Description("CSV export transform (XSLT file name or embedded resource name)"),
        Editor(typeof(ResourceSelectorPresenter), typeof(UITypeEditor)),
        ResourceFileFilterPattern("csv*.xsl")]
        public XslTransformInfo XslTransform
            {
            get
                {
                bool initialised = XslTransformInfo.InitialiseXslTransformProperty(
                    ref xslTransform,
                    Properties.Settings.Default.CsvExportTransform,
                    csvPattern);
                // Only a reported initialisation writes back and saves, so plain reads leave the
                // settings file untouched.
                if (initialised)
                    {
                    Properties.Settings.Default.CsvExportTransform = xslTransform;
                    // Save persists the initialised transform, so later sessions read it from
                    // settings instead of initialising again.
                    Properties.Settings.Default.Save();
                    }
                return xslTransform;
                }
            set
                {
                XslTransformInfo.SetXslTransformProperty(ref xslTransform, value);
                // Unlike the initialising getter, this stores the new value without calling Save.
                Properties.Settings.Default.CsvExportTransform = xslTransform;
                }
            }
        #endregion properties
        }
    }
