/*
 * Adds operational-template options to the XML export settings: a list of extra languages, stored
 * as culture names in a string collection, and a flag that disables TMP-1279 output. The language
 * getter converts the stored strings back to CultureInfo objects through
 * CulturesSelectorPresenter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Drawing.Design;

namespace TemplateTool.Export
    {
    public class OptExportSettings : XmlExportSettings
        {
        #region properties

        [Category("Operational Template (OPT) export settings"),
        Description("Operational template export additional languages"),
        TypeConverter(typeof(CultureListConverter)),
        Editor(typeof(CulturesSelectorPresenter), typeof(UITypeEditor))]
        public List<CultureInfo> AdditionalLanguages
            {
            get
                {
                return CulturesSelectorPresenter.GetCultureListFromStringList(
                    Properties.Settings.Default.OptAdditionalLanguages);
                }

            set
                {
                // A null value leaves the stored languages as they are, yet the settings are still
                // saved below.
                if (value != null)
                    {                 
                    // A fresh collection replaces the old one, so the stored list holds exactly
                    // the given cultures by Name, for example en-GB. An empty list stores an empty
                    // collection.
                    Properties.Settings.Default.OptAdditionalLanguages = new StringCollection();
                    foreach (CultureInfo info in value)
                        {
                        Properties.Settings.Default.OptAdditionalLanguages.Add(info.Name);
                        }
                    }
                Properties.Settings.Default.Save();
                }
            }

        [Category("Operational Template (OPT) export settings"),
        Description("Disable TMP-1279 output in exported operational template")]
        public bool DisableTmp1279Output
            {
            get
                {
                return Properties.Settings.Default.DisableTmp1279Output;
                }
            set
                {
                Properties.Settings.Default.DisableTmp1279Output = value;
                }
            }
        #endregion properties
        }
    }
