/*
 * Lets the user edit a proportion as text in a TextBox bound through BindingValue. Reads parse the
 * text with the EhrClasses DV_PROPORTION type and copy its numerator, denominator and kind into a
 * new DvProportion. Writes show a DvProportion's ToString() form. The text is the only stored
 * state, so a value written and read back passes through DvProportion.ToString and then
 * DV_PROPORTION.SetFromString. Renaming rewrites the stored path, and validation ends or cancels
 * the bound ContextComposition's edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// TextBox that edits an openEHR proportion value.
    /// </summary>
    [ToolboxBitmap(typeof(DV_Proportion), "proportion.bmp")]
    public class DV_Proportion : TextBox, IDV_Bindable
    {
        #region Class constructor/destructors
        public DV_Proportion()
        {
        }
        #endregion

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
            set
            {
                elementPath = Utility.ChangeElementNameInPath(elementPath, value);
                elementName = value;
            }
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

        [Browsable(false)]
        public string EhrType
        {
   
            get { return typeof(DvProportion).ToString(); }
        }

        [Bindable(true), Browsable(false)]
        public object BindingValue
        {
            get 
            {
                // An empty box reads as null before any parsing, so SetFromString is never handed
                // an empty string from here.
                if(this.Text == "") return null;
                DV_PROPORTION p = new DV_PROPORTION();
                p.SetFromString(Text);
                // Numerator and denominator are cast to float. The kind is cast between two enum
                // types by its underlying value, so the two ProportionKind enums must keep
                // matching numeric values for the kind to carry over.
                return new DvProportion((float)p.Numerator, (float)p.Denominator, (TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind)p.Type);
            }
            set
            { 
                if(value == null || value == DBNull.Value)
                {
                    this.Text = "";
                    return;
                }
                // The direct cast means a non-null value of any other type throws
                // InvalidCastException instead of being shown.
                this.Text = ((DvProportion) value).ToString();
            }
        }

        #endregion

        #region Implementation of Validataion Event
        /// <summary>
        /// Ends the current edit of the bound ContextComposition when its Data
        /// is an ICompositionBuilder, otherwise cancels it.
        /// </summary>
        /// <param name="e">CancelEventArgs</param>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Running the base handler first lets a binding in the default OnValidation mode push
            // the parsed value to the source before EndCurrentEdit or CancelCurrentEdit runs on
            // the composition.
            base.OnValidating (e);
            if(DataBindings.Count > 0)
            {
                //Get the BindingMember associated with the control that fires the event
                Binding b = DataBindings["BindingValue"];
                if(b.BindingManagerBase.Position > -1)
                {
                    if(b.BindingManagerBase.Current is ContextComposition)
                    {
                        ContextComposition ctx = (ContextComposition) b.BindingManagerBase.Current;
                        //this forces the top level composition object to stop editing.
                        if(!(ctx.Data is ICompositionBuilder))
                            b.BindingManagerBase.CancelCurrentEdit();
                        else
                            b.BindingManagerBase.EndCurrentEdit();
                    }
                }
            
            }
        }

        #endregion
    }
}
