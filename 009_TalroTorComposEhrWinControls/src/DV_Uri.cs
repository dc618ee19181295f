/*
 * Shows a URI as link text in a LinkLabel bound through BindingValue, converting between that text
 * and a DvUri. Reads wrap the current text in a new DvUri. Writes accept only a DvUri or a null
 * marker and display its Value, so the shown text is the URI string itself rather than a formatted
 * form. Renaming the element rewrites its stored path through Utility, and validation ends or
 * cancels the edit on a bound ContextComposition.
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
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// LinkLabel that shows an openEHR URI value.
    /// </summary>
    [ToolboxBitmap(typeof(DV_Uri), "uri.bmp")]
    public class DV_Uri : LinkLabel, IDV_Bindable
    {
        public DV_Uri()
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
            set
            {
                // The old path and the new name go to Utility.ChangeElementNameInPath, and the
                // returned path is stored before elementName changes.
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
            get { return typeof(DvUri).ToString(); }
        }

        [Bindable(true), Browsable(false)]
        public object BindingValue
        {
            get 
            {
                // Empty text reads as null, so a cleared label writes null back rather than a
                // DvUri built from an empty string.
                if(this.Text == "") return null;
                return new DvUri(this.Text); ;
            }
            set
            { 
                // The single | evaluates both reference comparisons. Neither side has side
                // effects, so the result is the same as with ||.
                if(value == null | value == DBNull.Value)
                {
                    Text = "";
                    return;
                }
                DvUri uri = value as DvUri;
                // A non-null value that is not a DvUri throws ArgumentException naming the
                // received type, and the shown text stays unchanged.
                if(uri == null)
                {
                    throw new ArgumentException
                        ("BindingValue "+value.GetType().ToString()+
                        " must be of type TalroTor.OpenEhrV1.DataTypes.Uri.DvUri");
                }
                this.Text = uri.Value;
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
            // The base call comes first, so the Validating event and any binding write-back tied
            // to it happen before the composition's current edit is closed.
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
