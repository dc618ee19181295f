/*
 * Shows any bound value as label text and hands that text back through BindingValue, with no type
 * check in either direction. An empty label reads back as null, and a null or DBNull value clears
 * it, so null survives a round trip. Any other value comes back as its ToString() text, which is
 * why EhrType reports System.String. The element properties only store what they are given, so
 * setting ElementName leaves ElementPath unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using EhrClasses.openEHR.Data_types.Constraints;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Label that shows any bound value as text.
    /// </summary>
    public class DV_Any : Label, IDV_Bindable
    {
        public DV_Any()
        {
        }

        #region Implementation of IDV_Common

        private string elementPath;
        [Category("openEHR"), Description("Path for this element")]
        public string ElementPath
        {
            get { return elementPath; }
            set { elementPath = value; }
        }
        private string elementName;
        [Category("openEHR"),
        Description("Archetyped name or Instance name for this element")]
        public string ElementName
        {
            get { return elementName; }
            set { elementName = value; }
        }
        private string elementValue;
        [Category("openEHR"), Description("Instance value for this element")]
        public string ElementValue
        {
            get { return elementValue; }
            set { elementValue = value; }
        }
        private EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT dataConstraint;
        [Browsable(false)]
        public EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT DataConstraint
        {
            get { return dataConstraint; }
            set { dataConstraint = value; }
        }

        /// <summary>
        /// Empty Text and null are one state here: reading gives null for "", and writing null or
        /// DBNull gives "".
        /// </summary>
        [Bindable(true), Browsable(false)]
        public object BindingValue
        {
            get 
            {
                if(this.Text == "") return null;
                return this.Text;
            }
            set
            { 
                if(value == null || value == DBNull.Value)
                {
                    this.Text = "";
                    return;
                }
                // Any non-null value is accepted. An integer 42 shows as "42" and reads back as
                // the string "42", not as the integer.
                this.Text = value.ToString();
            }
        }

        [Browsable(false)]
        public string EhrType
        {
            get { return typeof(string).ToString(); }
        }

       #endregion
    }
}
