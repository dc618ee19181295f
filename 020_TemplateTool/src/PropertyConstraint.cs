/*
 * Provides a WinForms control for editing a property's occurrence constraint as a lower and upper
 * bound. The Constraint setter loads a string into a ConstraintOptions helper and fills the two
 * drop-downs with only the choices the archetype's bounds allow, then selects the template's
 * current bounds. Each change to a drop-down or number box clamps the other inputs and rebuilds
 * the string through BuildConstraintString. The new string is fed back into the helper, and the
 * label shows the helper's template constraint. Constraint must be set after construction, because
 * the drop-downs get their items only there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TemplateTool
{
    public class PropertyConstraint : UserControl
    {
        /// <summary>
        /// Parses the constraint string and exposes both its archetyped and template bounds; every
        /// handler writes the rebuilt string back into it.
        /// </summary>
        private ConstraintOptions co = new ConstraintOptions();
        private string constraint;
        /// <summary>
        /// Index 0 is optional and index 1 is mandatory; selections are matched by comparing the
        /// displayed text with these entries.
        /// </summary>
        private string[] optionality = { InternationalisationText.optional, InternationalisationText.mandatory };
        /// <summary>
        /// Indices map to an upper bound of 0, 1, the number in MaxOccurs, and "*", as written out
        /// by BuildConstraintString.
        /// </summary>
        private string[] repetitions = { InternationalisationText.prohibited, InternationalisationText.notrepeating, InternationalisationText.repeatinglimited, InternationalisationText.repeatingnolimit };
        private IContainer components;
        private Label lblConstraint;
        private NumericUpDown MaxOccurs;
        private ComboBox cbRepeating;
        private ComboBox cbOption;
        private NumericUpDown MinOccurs;
        /// <summary>
        /// When false, "not repeating" is the only repetition choice besides "prohibited", whatever
        /// the archetype's upper bound is.
        /// </summary>
        private bool allowRepeating = true;
        public bool AllowRepeating
        {
            get { return allowRepeating; }
        }


        public PropertyConstraint()
        {
            InitializeComponent();
        }

        public PropertyConstraint(bool allowRepeating)
            : this()
        {
            this.allowRepeating=allowRepeating;
        }


        public string Constraint
        {
            get { return constraint; }
            set
            {
                constraint = value;
                // The helper must hold the new string before its archetyped and template bounds
                // are read below.
                co.ConstraintString = constraint;

                //Set the options.
                if (co.ArchetypedMinOccursString == "0")
                {
                    // An archetype lower bound of 0 permits both choices and also permits
                    // prohibiting the property.
                    cbOption.Items.AddRange(optionality);
                    MinOccurs.Value = 0;
                    MinOccurs.Minimum = 0;
                    cbRepeating.Items.Add(repetitions[0]);
                }
                else
                {
                    cbOption.Items.Add(optionality[1]);
                    MaxOccurs.Value = Convert.ToInt32(co.ArchetypedMinOccursString);
                    MinOccurs.Value = Convert.ToInt32(co.ArchetypedMinOccursString);
                    // A mandatory archetype fixes the lowest allowed lower bound at its own value,
                    // so the template cannot go below it.
                    MinOccurs.Minimum = MinOccurs.Value;
                }
                // Repetition choices narrow with the archetype's upper bound: 1 gives "not
                // repeating" only, "*" gives every repeating choice, and a number n gives up to
                // "limited", which is capped at n by MaxOccurs_ValueChanged.
                if (co.ArchetypedMaxOccursString == "1" || !allowRepeating)
                    cbRepeating.Items.Add(repetitions[1]);
                else if (co.ArchetypedMaxOccursString == "*")
                {
                    cbRepeating.Items.Add(repetitions[1]);
                    cbRepeating.Items.Add(repetitions[2]);
                    cbRepeating.Items.Add(repetitions[3]);
                }
                else
                {
                    cbRepeating.Items.Add(repetitions[1]);
                    cbRepeating.Items.Add(repetitions[2]);
                }
                if (co.TemplateMaxOccursInt > 0)
                    MaxOccurs.Value = co.TemplateMaxOccursInt;

                //Select the entries matching the template's occurrences.
                if (co.TemplateMinOccursString == "0")
                    cbOption.SelectedIndex = cbOption.Items.IndexOf(optionality[0]);
                else
                {
                    cbOption.SelectedIndex = cbOption.Items.IndexOf(optionality[1]);
                    MinOccurs.Value = Convert.ToInt32(co.TemplateMinOccursString);
                }
                if (co.TemplateMaxOccursString == "0")
                    cbRepeating.SelectedIndex = cbRepeating.Items.IndexOf(repetitions[0]);
                else if (co.TemplateMaxOccursString == "1")
                {
                    cbRepeating.SelectedIndex = cbRepeating.Items.IndexOf(repetitions[1]);
                    // A single occurrence caps the lower bound at 1;
                    // cbRepeating_SelectedIndexChanged lifts this cap again for any other choice.
                    MinOccurs.Maximum = 1;
                }
                else if (co.TemplateMaxOccursString == "*")
                    cbRepeating.SelectedIndex = cbRepeating.Items.IndexOf(repetitions[3]);
                else
                {
                    cbRepeating.SelectedIndex = cbRepeating.Items.IndexOf(repetitions[2]);
                    MaxOccurs.Value = co.TemplateMaxOccursInt;
                }
            }
        }

        #region Events...
        private void cbOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing optional hides the lower bound and sets it to 0; choosing mandatory
            // restores the archetype's lower bound, or 1 if that is 0.
            if (cbOption.SelectedItem.ToString() == optionality[0])
            {
                //Make the 'from' invisible and set it to 0.
                MinOccurs.Visible = false;
                MinOccurs.Value = 0;
            }
            else
            {
                MinOccurs.Visible = true;
                if (co.ArchetypedMinOccursInt > 0)
                    MinOccurs.Value = co.ArchetypedMinOccursInt;
                else
                    MinOccurs.Value = 1;
            }

            //Rebuild the constraint string.
            constraint = BuildConstraintString();
            co.ConstraintString = constraint;
            lblConstraint.Text = co.TemplateConstraintString;
        }

        private void cbRepeating_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Restores the lower bound's cap that the Constraint setter lowers to 1.
            if (cbRepeating.SelectedItem.ToString() != repetitions[1])
                MinOccurs.Maximum = MaxOccurs.Maximum;
            // Prohibited forces both bounds to 0, and "not repeating" forces an upper bound of 1
            // with a lower bound of at most 1.
            if (cbRepeating.SelectedItem.ToString() == repetitions[0] && MaxOccurs.Value > 0)
            {
                MinOccurs.Value = 0;
                MaxOccurs.Value = 0;
            }
            else if (cbRepeating.SelectedItem.ToString() == repetitions[1])
            {
                if (MinOccurs.Value > 1)
                    MinOccurs.Value = 1;
                MaxOccurs.Value = 1;
            }

            //Rebuild the constraint string.
            constraint = BuildConstraintString();
            co.ConstraintString = constraint;
            lblConstraint.Text = co.TemplateConstraintString;

            //MaxOccurs is only visible if repeating up to X times is chosen.
            MaxOccurs.Visible = (cbRepeating.SelectedItem.ToString() == repetitions[2]);
        }

        private void MaxOccurs_ValueChanged(object sender, EventArgs e)
        {
            // Keeps max at or above min and, unless the archetype is unbounded, at or below its
            // upper bound: with an archetype max of 3, typing 5 sets the value to 3, which raises
            // this event again and passes unchanged.
            if (MaxOccurs.Value < MinOccurs.Value)
                MaxOccurs.Value = MinOccurs.Value;
            else if (MaxOccurs.Value > co.ArchetypedMaxOccursInt && co.ArchetypedMaxOccursString != "*")
                MaxOccurs.Value = co.ArchetypedMaxOccursInt;

            //Rebuild the constraint string.
            constraint = BuildConstraintString();
            co.ConstraintString = constraint;
            lblConstraint.Text = co.TemplateConstraintString;
        }


        #region Methods...
        private string BuildConstraintString()
        {
            // Returns an empty string until both drop-downs have a selection, as during the
            // Constraint setter's loading.
            if (cbRepeating.SelectedItem == null || cbOption.SelectedItem == null)
                return "";

            StringBuilder sb = new StringBuilder();
            // Keeps the archetyped part and appends the template bounds, so a mandatory lower
            // bound of 1 with "limited" and MaxOccurs at 5 gives that part followed by ",[1..5]".
            sb.Append(co.ArchetypedConstraintString);
            sb.Append(',');
            sb.Append('[');
            sb.Append(MinOccurs.Value);
            sb.Append("..");
            if (cbRepeating.SelectedItem.ToString() == repetitions[0])
                sb.Append("0");
            else if (cbRepeating.SelectedItem.ToString() == repetitions[1])
                sb.Append("1");
            else if (cbRepeating.SelectedItem.ToString() == repetitions[3])
                sb.Append("*");
            else
                sb.Append(MaxOccurs.Value);
            sb.Append(']');

            return sb.ToString();
        }
        #endregion

        private void MinOccurs_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the lower bound at or below the upper bound; a value of 0 switches the option
            // to optional, and a value above 1 shows the upper bound.
            if (MinOccurs.Value > MaxOccurs.Value)
                MinOccurs.Value = MaxOccurs.Value;

            //Set the option to optional if the 'From' == 0
            if (MinOccurs.Value == 0)
            {
                cbOption.SelectedIndex = cbOption.Items.IndexOf(optionality[0]);
            }
            else if (MinOccurs.Value > 1)
                MaxOccurs.Visible = true;


            //Rebuild the constraint string.
            constraint = BuildConstraintString();
            co.ConstraintString = constraint;
            lblConstraint.Text = co.TemplateConstraintString;
        }
        #endregion

        #region .Designer.cs...
        protected override void Dispose(bool disposing)
        {
            // Only the component container is disposed here; the child controls belong to Controls
            // and are disposed by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both number boxes start hidden with a range of 0 to 1000, and each control's change
        /// event is wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblConstraint = new System.Windows.Forms.Label();
            this.MaxOccurs = new System.Windows.Forms.NumericUpDown();
            this.cbRepeating = new System.Windows.Forms.ComboBox();
            this.cbOption = new System.Windows.Forms.ComboBox();
            this.MinOccurs = new System.Windows.Forms.NumericUpDown();

            ((System.ComponentModel.ISupportInitialize)(this.MaxOccurs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinOccurs)).BeginInit();
            this.SuspendLayout();
            // 
            // lblConstraint
            // 
            this.lblConstraint.AutoSize = true;
            this.lblConstraint.Location = new System.Drawing.Point(3, 54);
            this.lblConstraint.Name = "lblConstraint";
            this.lblConstraint.Size = new System.Drawing.Size(19, 13);
            this.lblConstraint.TabIndex = 7;
            this.lblConstraint.Text = "[..]";
            // 
            // MaxOccurs
            // 
            this.MaxOccurs.Location = new System.Drawing.Point(138, 30);
            this.MaxOccurs.Maximum = new decimal(new int[] {1000,0,0,0});
            this.MaxOccurs.Name = "MaxOccurs";
            this.MaxOccurs.Size = new System.Drawing.Size(33, 20);
            this.MaxOccurs.TabIndex = 6;
            this.MaxOccurs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.MaxOccurs.Visible = false;
            this.MaxOccurs.ValueChanged += new System.EventHandler(this.MaxOccurs_ValueChanged);
            // 
            // cbRepeating
            // 
            this.cbRepeating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRepeating.FormattingEnabled = true;
            this.cbRepeating.Location = new System.Drawing.Point(4, 30);
            this.cbRepeating.Name = "cbRepeating";
            this.cbRepeating.Size = new System.Drawing.Size(128, 21);
            this.cbRepeating.TabIndex = 5;
            this.cbRepeating.SelectedIndexChanged += new System.EventHandler(this.cbRepeating_SelectedIndexChanged);
            // 
            // cbOption
            // 
            this.cbOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOption.FormattingEnabled = true;
            this.cbOption.Location = new System.Drawing.Point(3, 5);
            this.cbOption.Name = "cbOption";
            this.cbOption.Size = new System.Drawing.Size(129, 21);
            this.cbOption.TabIndex = 4;
            this.cbOption.SelectedIndexChanged += new System.EventHandler(this.cbOption_SelectedIndexChanged);
            // 
            // MinOccurs
            // 
            this.MinOccurs.Location = new System.Drawing.Point(138, 5);
            this.MinOccurs.Maximum = new decimal(new int[] {1000,0,0,0});
            this.MinOccurs.Name = "MinOccurs";
            this.MinOccurs.Size = new System.Drawing.Size(33, 20);
            this.MinOccurs.TabIndex = 8;
            this.MinOccurs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.MinOccurs.Visible = false;
            this.MinOccurs.ValueChanged += new System.EventHandler(this.MinOccurs_ValueChanged);
            
            // 
            // PropertyConstraint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MinOccurs);
            this.Controls.Add(this.lblConstraint);
            this.Controls.Add(this.MaxOccurs);
            this.Controls.Add(this.cbRepeating);
            this.Controls.Add(this.cbOption);
            this.Name = "PropertyConstraint";
            this.Size = new System.Drawing.Size(179, 76);
            ((System.ComponentModel.ISupportInitialize)(this.MaxOccurs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinOccurs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion

    }
}
