/*
 * A WinForms user control for entering a measured quantity. It shows a magnitude box followed by
 * either a fixed unit label or a drop-down of units, and the Units setter decides which of the two
 * appears. SelectedUnit reads from whichever of the two is in use. BindingValue turns the
 * magnitude and unit into a DvQuantity for data binding and back, giving null when the magnitude
 * is empty. On validation the control commits or cancels the pending edit of the bound
 * ContextComposition, depending on whether that composition's Data is an ICompositionBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using TalroTor.EhrGateApi.EhrContext;

using TalroTor.OpenEhrV1.Composition;

using EhrClasses.openEHR.Data_types.Constraints; 
using TalroTor.OpenEhrV1.DataTypes.Quantity;


namespace TalroTor.ComposEhr.WinControls {
    /// <summary>
    /// The magnitude box sits at the left, and the units label or combo sits just to its right;
    /// QuantityWidth keeps the two adjacent when the box is resized.
    /// </summary>
    [ToolboxBitmap(typeof(DV_Quantity), "quantity")]
    public class DV_Quantity : UserControl, IDV_Bindable, IDV_Common {


        #region private attributes

        /// <summary>
        /// The ElementName setter rewrites this path, so ElementPath should be set before
        /// ElementName.
        /// </summary>
        private string elementPath;
        private string elementName;
        /// <summary>
        /// Only the ElementValue setter writes this field; the ElementValue getter reads the
        /// magnitude box text instead.
        /// </summary>
        private string elementValue;


        private QuanityMagnitude magnitudeUpDown;
        private EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT dataConstraint;

        [Description("The property that is being measured.")]
        [Category("Quantity")]
        private string property;


        private Label lblUnits;
        private ComboBox unitsComboBox; // used when there is more than one unit
        /// <summary>
        /// Holds null, one unit or several units, and the count decides whether the label or the
        /// combo is shown.
        /// </summary>
        private ArrayList units;
        #endregion
        

        public DV_Quantity()
        {
            InitializeComponent();

            magnitudeUpDown.TextAlign = HorizontalAlignment.Right;
            // The text is tidied on LostFocus in the handler below rather than through validation
            // of the box.
            magnitudeUpDown.CausesValidation = false;
            magnitudeUpDown.LostFocus += new EventHandler(magnitudeUpDown_LostFocus);
        }

        void magnitudeUpDown_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        /// <summary>
        /// Rewrites parseable text in decimal's own string form, so "007.50" becomes "7.50"; text
        /// that does not parse as a decimal, such as "abc", is cleared to empty.
        /// </summary>
        void magnitudeUpDown_LostFocus(object sender, EventArgs e) {
            decimal decimalMagnitude;
            if (decimal.TryParse(magnitudeUpDown.Text, out decimalMagnitude)) {
                magnitudeUpDown.Text = decimalMagnitude.ToString();
            } else {
                magnitudeUpDown.Text = string.Empty;
            }
        }

        #region public attributes

        [Description("Path for this element")]
        [Category("openEHR")]
        public string ElementPath {
            set {
                elementPath = value;
            }
            get {
                return elementPath;
            }
        }
        [Description("Archetyped name or Instance name for this element")]
        [Category("openEHR")]
        public string ElementName { 
            set { 
                // The name is replaced inside the current path by Utility.ChangeElementNameInPath
                // before the new name is stored.
                elementPath = Utility.ChangeElementNameInPath(elementPath, value);
                elementName = value;
            } 
            get { 
                return this.elementName; 
            } 
        }
        [Category("openEHR")]
        [Description("Instance value for this element")]
        public string ElementValue { 
            set {
                elementValue = value;
                try {
                    magnitudeUpDown.Text = value;
                }
                catch (Exception ex) {
                }
            } 
            get {
                return magnitudeUpDown.Text;
            }
        }

        [Browsable(false)]
        public EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT DataConstraint {
            set {
                this.dataConstraint = value;
            }
            get {
                return this.dataConstraint;
            }
        }

        public string Property {
            set {
                property = value;
            }
            get {
                return property;
            }        
        }

        /// <summary>
        /// With one unit the getter returns that unit and with several it returns the combo's
        /// selection; with a null or empty list it returns null. The setter only acts when several
        /// units are listed and the value matches an entry exactly, so unknown values are ignored.
        /// </summary>
        public string SelectedUnit {
            get {
                if (units != null) {
                    if (units.Count == 1) {
                        return units[0].ToString();
                    } else if (units.Count > 1) {
                        return unitsComboBox.SelectedItem.ToString();
                    }
                }
                return null;
            }
            set {
                if (units != null && units.Count > 1) {
                    int unitIndex = unitsComboBox.FindStringExact(value);
                    if (unitIndex >= 0) {
                        unitsComboBox.SelectedIndex = unitIndex;
                    }
                }
            }
        }



        [Description("One or more units that this quantity is being measured in.")]
        [Category("Quantity")]
        public ArrayList Units {
            // With zero units, both the label and the combo are hidden. With one unit, it is shown
            // as label text. With more, the combo is filled, its first entry is selected and the
            // label is hidden. A null list leaves visibility unchanged.
            set {
                units = value;

                // based on the units specified to create the control in such a way
                // that makes most sense (to the declarator) and therfore a full set
                // of units can be delivered in all the scenarios

                if (units != null) {    
                    if (units.Count == 0) {
                        this.unitsComboBox.Visible = false;
                        this.lblUnits.Visible = false;
                    }
                    else if (units.Count == 1) {
                        this.unitsComboBox.Visible = false;
                        this.lblUnits.Text = units[0].ToString();
                    } else {
                        this.lblUnits.Visible = false;
                        
                        unitsComboBox.Items.AddRange(units.ToArray());
                        unitsComboBox.SelectedIndex = 0;

                        // The combo is sized from the text width of the first unit only, and 20
                        // pixels are then added for the drop-down button.
                        Graphics gx = unitsComboBox.CreateGraphics();
                        SizeF fsize = gx.MeasureString(units[0].ToString(), unitsComboBox.Font);
                        unitsComboBox.Size = fsize.ToSize();
                        unitsComboBox.Width +=20;

                        unitsComboBox.Visible = true;
                    }
                }    

            }
            get {
                return units;
            }
        }

        [Category("Quantity")]
        [Description("The width of the quantity up/down component")]
        public int QuantityWidth {
            get {
                return magnitudeUpDown.Width;
            }
            set {
                magnitudeUpDown.Width = value;

                // Both unit controls move to one pixel past the box's right edge, so a box at Left
                // 0 with Width 120 puts them at Left 121.
                lblUnits.Left = magnitudeUpDown.Left + magnitudeUpDown.Width + 1;
                unitsComboBox.Left = magnitudeUpDown.Left + magnitudeUpDown.Width + 1;
            }
        }

        [Category("Quantity")]
        [Description("The number of decimal places in the quantity.")]
        public int QuantityDecimalPlaces {
            get {
                return magnitudeUpDown.DecimalPlaces;
            }
            set {

                magnitudeUpDown.DecimalPlaces = value;
            }
        }

        [Description("The maximum value for the quantity")]
        [Category("Quantity")]
        public decimal QuantityMaximum {
            get {
                return magnitudeUpDown.MaxValue;
            }
            set {
                magnitudeUpDown.MaxValue = value;
            }
        }

        [Description("The minimum value for the quantity")]
        [Category("Quantity")]
        public decimal QuantityMinimum {
            get {
                return magnitudeUpDown.MinValue;
            }
            set {
                magnitudeUpDown.MinValue = value;
            }
        }
        #endregion  // public attributes

        /// <summary>
        /// The combo starts hidden, and the control grows and shrinks to fit whichever child is
        /// visible.
        /// </summary>
        private void InitializeComponent() {
            this.lblUnits = new System.Windows.Forms.Label();
            this.unitsComboBox = new System.Windows.Forms.ComboBox();
            this.magnitudeUpDown = new TalroTor.ComposEhr.WinControls.QuanityMagnitude();
            this.SuspendLayout();

            // 
            // lblUnits
            // 
            this.lblUnits.AutoSize = true;
            this.lblUnits.Location = new System.Drawing.Point(92, 3);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new System.Drawing.Size(0, 13);
            this.lblUnits.TabIndex = 1;
            // 
            // unitsComboBox
            // 
            this.unitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitsComboBox.FormattingEnabled = true;
            this.unitsComboBox.Location = new System.Drawing.Point(87, 3);
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.Size = new System.Drawing.Size(53, 21);
            this.unitsComboBox.TabIndex = 2;
            this.unitsComboBox.Visible = false;
            // 
            // magnitudeUpDown
            // 
            this.magnitudeUpDown.DecimalPlaces = 0;
            this.magnitudeUpDown.Location = new System.Drawing.Point(0, 3);
            this.magnitudeUpDown.MaxValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.magnitudeUpDown.MinValue = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.magnitudeUpDown.Name = "magnitudeUpDown";
            this.magnitudeUpDown.Size = new System.Drawing.Size(86, 20);
            this.magnitudeUpDown.TabIndex = 3;
            // 
            // DV_Quantity
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.magnitudeUpDown);
            this.Controls.Add(this.unitsComboBox);
            this.Controls.Add(this.lblUnits);
            this.Name = "DV_Quantity";
            this.Size = new System.Drawing.Size(143, 27);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        [Browsable(false)] public string EhrType
        {
            get
            {
                // Gives the full type name of DvQuantity.
                return typeof(DvQuantity).ToString();
            }
        }

        [Browsable(false)]
        [Bindable(true)]
        public object BindingValue
        {
            get
            {
                // An empty magnitude yields null. Otherwise the magnitude is converted to double
                // and paired with SelectedUnit, so 72.5 with the single unit "kg" gives
                // DvQuantity(72.5, "kg").
                if (!this.magnitudeUpDown.Value.HasValue) return null;
                return new DvQuantity(Convert.ToDouble(this.magnitudeUpDown.Value), this.SelectedUnit);
            }
            set
            {
                // A null value, or any value that is not a DvQuantity, clears the magnitude.
                if (value == null)
                {
                    magnitudeUpDown.Value = null;
                }
                else
                {
                    DvQuantity quantity = value as DvQuantity;
                    if (quantity != null && value != null)
                    {
                        magnitudeUpDown.Value = Convert.ToDecimal(quantity.Magnitude);
                        // The unit only changes when several units are listed and one matches
                        // exactly, as the SelectedUnit setter shows.
                        this.SelectedUnit = quantity.Units;
                    }
                    else
                    {
                        this.magnitudeUpDown.Value = null;
                    }
                }
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            // The control only acts when it has data bindings, and it uses the binding named
            // "BindingValue".
            if (this.DataBindings.Count > 0)
            {
                Binding binding = this.DataBindings["BindingValue"];
                // Position -1 means the binding manager has no current item, so there is no edit
                // to end or cancel.
                if (binding.BindingManagerBase.Position > -1)
                {
                    ContextComposition composition = binding.BindingManagerBase.Current as ContextComposition;
                    if (composition != null)
                    {
                        // When the composition's Data is not an ICompositionBuilder the pending
                        // edit is cancelled; otherwise the edit is ended and committed.
                        if (composition.Data as ICompositionBuilder == null)
                        {
                            binding.BindingManagerBase.CancelCurrentEdit();
                        }
                        else
                        {
                            binding.BindingManagerBase.EndCurrentEdit();
                        }
                    }
                }
            }
        }
    }
}
