using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using DesignByContract;
using System.Reflection;

namespace TemplateTool.Export
    {
    /// <summary>
    /// Presenter for a dropdown list of embedded XSL Transforms
    /// </summary>
    public class ResourceSelectorPresenter : UITypeEditor
        {
        public ResourceSelectorPresenter()
            {
            }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
            return UITypeEditorEditStyle.DropDown;
            }

        /// <summary>
        /// Present a dropdown list of embedded XSL Transforms
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            IWindowsFormsEditorService editorService = provider.GetService(
                typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            Check.Require(editorService != null, "Editor service must not be null.");

            // The pattern comes from the instance's XslTransform attribute and is empty when that
            // attribute is absent.
            string resourceFilePattern = GetResourceFilePattern(context.Instance.GetType());
            
            List<XslTransformInfo> resourceNames = XslTransformInfo.GetXslResources(resourceFilePattern);
            if (resourceNames.Count == 0)
                {
                return value;
                }
            ResourceSelectorView selectorView = new ResourceSelectorView( resourceNames, this);
            selectorView.EditorService = editorService;
            // The existing transform is preselected; the first resource found is used when there is none.
            XslTransformInfo currentTransform = value as XslTransformInfo;
            selectorView.CurrentResource = currentTransform ?? resourceNames[0];
            
            editorService.DropDownControl(selectorView);

            // Whatever the view holds once the dropdown closes becomes the new value; with nothing
            // selected the existing value stays.
            return selectorView.CurrentResource ?? value;
            }

        /// <summary>
        /// Looks up the property by its name, "XslTransform". If the property is renamed or has no
        /// attribute, the method returns an empty string.
        /// </summary>
        public static string GetResourceFilePattern(Type type)
            {
            PropertyInfo info = type.GetProperty("XslTransform");
            object[] attributes=null;
            if (info != null)
                {
                attributes = info.GetCustomAttributes(
                    typeof(ResourceFileFilterPatternAttribute), false);
                }

            if (attributes != null && attributes.Length > 0)
                {
                return ((ResourceFileFilterPatternAttribute)attributes[0]).FilterPattern;
                }

            return String.Empty;
            }
        }
    }
