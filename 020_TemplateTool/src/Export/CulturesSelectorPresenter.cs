/*
 * Edits a list of cultures in a property grid as a drop-down check list of every named culture,
 * with the edited list's cultures checked. Closing the drop-down returns a new list of the checked
 * cultures in the check list's order. A static helper turns stored culture names into culture
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool.Export
{
    /// <summary>
    /// Property grid editor of a list of cultures: a check list of every culture, the edited
    /// list's cultures checked.
    /// </summary>
    public class CulturesSelectorPresenter : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // A value that is not a List<CultureInfo>, null included, is treated as no selection.
            List<CultureInfo> selected = value as List<CultureInfo> ?? new List<CultureInfo>();

            CheckedListBox cultures = new CheckedListBox { CheckOnClick = true, Height = 200 };
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                // The culture with an empty name is left out of the check list.
                if (culture.Name != string.Empty)
                {
                    // Cultures are matched by name, so an edited list holding a different
                    // CultureInfo object with the same name still checks the listed one.
                    cultures.Items.Add(culture, selected.Exists(c => c.Name == culture.Name));
                }
            }
            // DropDownControl blocks until the drop-down closes, so the checked items are read
            // only after the user is done.
            editorService.DropDownControl(cultures);

            List<CultureInfo> result = new List<CultureInfo>();
            foreach (CultureInfo culture in cultures.CheckedItems)
            {
                result.Add(culture);
            }
            return result;
        }

        /// <summary>
        /// The cultures of the stored names; no names give an empty list.
        /// </summary>
        public static List<CultureInfo> GetCultureListFromStringList(StringCollection names)
        {
            List<CultureInfo> cultures = new List<CultureInfo>();
            if (names != null)
            {
                foreach (string name in names)
                {
                    // A name that is not a known culture makes the CultureInfo constructor throw,
                    // and the exception is not caught here.
                    cultures.Add(new CultureInfo(name));
                }
            }
            return cultures;
        }
    }
}
