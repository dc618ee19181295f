using System.ComponentModel;
using System.Drawing.Design;

namespace TemplateTool.Export
    {
    /// <summary>
    /// Settings of the form model export, kept in the shared user settings.
    /// </summary>
    public class OfmExportSettings : ExportSettings, ITransformExport
        {
        /// <summary>
        /// Equal to the ResourceFileFilterPattern on XslTransform, so the default and the dropdown
        /// pick from the same resources.
        /// </summary>
        private const string ofmPattern = "ofm*.xsl";
        private XslTransformInfo xslTransform;

        #region properties
        [Category("OFM Export Settings"),
        Description("Form model export transform (XSLT file name or embedded resource name)"),
        ResourceFileFilterPattern(ofmPattern),
        Editor(typeof(ResourceSelectorPresenter), typeof(UITypeEditor))]
        public XslTransformInfo XslTransform
            {
            get
                {
                bool initialised = XslTransformInfo.InitialiseXslTransformProperty(
                    ref xslTransform,
                    Properties.Settings.Default.OfmExportXslTransform,
                    ofmPattern);
                if (initialised)
                    {
                    Properties.Settings.Default.OfmExportXslTransform = xslTransform;
                    Properties.Settings.Default.Save();
                    }
                return xslTransform;
                }
            set
                {
                XslTransformInfo.SetXslTransformProperty(ref xslTransform, value);
                Properties.Settings.Default.OfmExportXslTransform = xslTransform;
                }
            }
        #endregion
        }
    }
