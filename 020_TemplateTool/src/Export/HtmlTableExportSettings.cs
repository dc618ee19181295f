/*
 * Tabular HTML export options built on the shared HTML settings, with each property reading or
 * writing the application settings directly. UnitPropertyDataPath shares its settings key with the
 * CSV and TDO exports. XslTransform caches its value for each instance and initialises it from the
 * stored transform and the html-table*.xsl pattern. Settings are saved only when initialisation
 * reports that it filled the value.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace TemplateTool.Export
    {
    public class HtmlTableExportSettings : HtmlExportSettings, ITransformExport
        {
        /// <summary>
        /// Must match the ResourceFileFilterPattern on XslTransform. The getter picks its default
        /// with this constant, while the dropdown editor lists resources using the attribute.
        /// </summary>
        private const string htmlTablePattern = "html-table*.xsl";
        private XslTransformInfo xslTransform;

        #region properties     

        [Category("Tabular HTML"),
        Description("HTML relative path to tabular-view stylesheet")]
        public string RelativeHtmlTableCssPath
            {
            get
                {
                return Properties.Settings.Default.HtmlTabularCssPath;
                }
            set
                {
                Properties.Settings.Default.HtmlTabularCssPath = value;
                }
            }

        [Category("Tabular HTML"),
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

        /// <summary>
        /// ResourceSelectorPresenter finds this filter by reflection on a property named exactly
        /// XslTransform. Renaming the property leaves the editor with an empty pattern.
        /// </summary>
        [Category("Tabular HTML"),
        Description("Tabular HTML export transform (XSLT file name or embedded resource name)"),
        Editor(typeof(ResourceSelectorPresenter), typeof(UITypeEditor)),
        ResourceFileFilterPattern("html-table*.xsl")]
        public XslTransformInfo XslTransform
            {
            get
                {
                bool initialised = XslTransformInfo.InitialiseXslTransformProperty(
                    ref xslTransform,
                    Properties.Settings.Default.HtmlTabularExportTransform,
                    htmlTablePattern);
                if (initialised)
                    {
                    Properties.Settings.Default.HtmlTabularExportTransform = xslTransform;
                    Properties.Settings.Default.Save();
                    }
                return xslTransform;
                }
            set
                {
                XslTransformInfo.SetXslTransformProperty(ref xslTransform, value);
                Properties.Settings.Default.HtmlTabularExportTransform = xslTransform;
                }
            }
        #endregion
        }
    }
