/*
 * Displays a multimedia value as a picture in a PictureBox bound through BindingValue. An incoming
 * DvMultimedia is turned into an Image from its inline bytes by Utility.BytesAsImage. Reads hand
 * back that Image itself, so the bound source receives an Image rather than a DvMultimedia.
 * Renaming the element rewrites its stored path, and validation ends or cancels the edit on a
 * bound ContextComposition in the same way as the other data-value controls.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EhrClasses.openEHR.Data_types.Constraints;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// PictureBox that shows an openEHR multimedia value.
    /// </summary>
    [ToolboxBitmap(typeof(DV_Multimedia), "multimedia.bmp")]
    public class DV_Multimedia : PictureBox, IDV_Bindable
    {
        #region Class constructor/destructors
        public DV_Multimedia()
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
                // The new name is first applied to the current path by
                // Utility.ChangeElementNameInPath, and only then stored, so both fields change in
                // one setter call.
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
            get { return typeof(DvMultimedia).ToString(); }
        }

        [Bindable(true), Browsable(false)]
        public object BindingValue
        {
            get 
            {
                // Returns the displayed Image, or null when no picture is set. Nothing is
                // converted back into a DvMultimedia.
                return this.Image;
            }
            set
            { 
                  // A multimedia value, as the bound composition holds it, shows its inline data;
                  // otherwise only an Image or null is accepted.
                  DvMultimedia multimedia = value as DvMultimedia;
                  // A DvMultimedia whose Data is null clears the picture without calling
                  // BytesAsImage. Any other value goes through a direct cast: null clears the
                  // picture, and a value that is not an Image, DBNull included, throws
                  // InvalidCastException.
                  if (multimedia != null)
                      this.Image = multimedia.Data != null ? Utility.BytesAsImage(multimedia.Data) : null;
                  else
                      this.Image = (Image) value;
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
            // Calling the base first raises Validating, where a binding in the default update mode
            // pushes the image value to the source before the current edit is closed.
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
