/*
 * Hierarchical HTML export options built on the shared HTML settings: a tree-view stylesheet path
 * and an XSLT transform, both stored in the application settings. The transform getter initialises
 * a cache for each instance from the stored setting and the html-tree*.xsl pattern. It writes back
 * and saves only when that initialisation reports success, while the setter stores the value
 * without saving.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace TemplateTool.Export
    {
    public class HtmlTreeExportSettings : HtmlExportSettings, ITransformExport
        {
        /// <summary>
        /// Same text as the ResourceFileFilterPattern attribute on XslTransform. The getter's
        /// default comes from this constant and the dropdown list comes from the attribute.
        /// </summary>
        private const string htmlTreePattern = "html-tree*.xsl";
        private XslTransformInfo xslTransform;

        #region properties  
        [Category("Hierarchical HTML"),
        Description("HTML relative path to tree-view stylesheet")]
        public string RelativeHtmlTreeCssPath
            {      
            get
                {
                return Properties.Settings.Default.HtmlTreeCssPath;
                }
            set
                {
                Properties.Settings.Default.HtmlTreeCssPath = value;
                }
            }

        [Category("Hierarchical HTML"),
        Description("Hierarchical HTML export transform (XSLT file name or embedded resource name)"),
        ResourceFileFilterPattern("html-tree*.xsl"),
        Editor(typeof(ResourceSelectorPresenter), typeof(UITypeEditor))]
        public XslTransformInfo XslTransform
            {
            get
                {
                bool initialised = XslTransformInfo.InitialiseXslTransformProperty(
                    ref xslTransform,
                    Properties.Settings.Default.HtmlTreeExportTransform,
                    htmlTreePattern);
                if (initialised)
                    {
                    Properties.Settings.Default.HtmlTreeExportTransform = xslTransform;
                    Properties.Settings.Default.Save();
                    }
                return xslTransform;
                }
            set
                {
                XslTransformInfo.SetXslTransformProperty(ref xslTransform, value);
                // No Save call follows here, unlike the initialising path of the getter.
                Properties.Settings.Default.HtmlTreeExportTransform = xslTransform;
                }
            }
        #endregion properties
        }
    }
