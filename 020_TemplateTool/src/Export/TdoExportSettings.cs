/*
 * TDO export options for a property grid: the unit data path, the .NET namespace for generated
 * components and the XSLT transform, each backed by the application settings. The unit data path
 * shares its key with the CSV and tabular HTML exports. The transform getter fills a cache for
 * each instance from the stored TdoExportXslTransform value and the tdo*.xsl pattern. It writes
 * back and saves settings only when that initialisation reports success.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace TemplateTool.Export
    {
    public class TdoExportSettings : ExportSettings, ITransformExport
        {
        /// <summary>
        /// Kept equal to the ResourceFileFilterPattern on XslTransform, which the dropdown editor
        /// uses to list resources.
        /// </summary>
        private const string tdoPattern = "tdo*.xsl";
        private XslTransformInfo xslTransform;

        #region properties
        [Category("TDO Export Settings"),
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

        [Category("TDO Export Settings"),
        Description("Template Data Object export .NET namespace")]
        public string ComponentNamespace
            {
            get
                {
                return Properties.Settings.Default.TdoComponentNamespace;
                }
            set
                {
                Properties.Settings.Default.TdoComponentNamespace = value;
                }
            }

        [Category("TDO Export Settings"),
        Description("Export transform (file name or embedded resource name)"),
        ResourceFileFilterPattern("tdo*.xsl"),
        Editor(typeof(ResourceSelectorPresenter), typeof(UITypeEditor))]
        public XslTransformInfo XslTransform
            {
            get
                {
                bool initialised = XslTransformInfo.InitialiseXslTransformProperty(
                    ref xslTransform,
                    Properties.Settings.Default.TdoExportXslTransform,
                    tdoPattern);
                // Plain reads of an already-initialised transform leave the settings file
                // untouched.
                if (initialised)
                    {
                    Properties.Settings.Default.TdoExportXslTransform = xslTransform;
                    Properties.Settings.Default.Save();
                    }
                return xslTransform;
                }
            set
                {
                XslTransformInfo.SetXslTransformProperty(ref xslTransform, value);
                // The setter updates the in-memory setting but, unlike the getter, does not call
                // Save.
                Properties.Settings.Default.TdoExportXslTransform = xslTransform;
                }
            }
        }

        #endregion
    }
