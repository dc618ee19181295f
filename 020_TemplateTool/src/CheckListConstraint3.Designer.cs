namespace TemplateTool
{
    partial class CheckListConstraint3
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckListConstraint3));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.panelCoded = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.termValueTextBox = new System.Windows.Forms.TextBox();
            this.termCodeTextBox = new System.Windows.Forms.TextBox();
            this.comboTerminologies = new System.Windows.Forms.ComboBox();
            this.chkCoded = new System.Windows.Forms.CheckBox();
            this.stripTextEdit = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butRemove = new System.Windows.Forms.ToolStripButton();
            this.butAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.butSave = new System.Windows.Forms.ToolStripButton();
            this.butLoad = new System.Windows.Forms.ToolStripButton();
            this.imgChecklist = new System.Windows.Forms.ImageList(this.components);
            this.chkListValues = new System.Windows.Forms.CheckedListBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_CheckAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_CheckOne = new System.Windows.Forms.ToolStripButton();
            this.numericConstraint1 = new NumericConstraint();
            this.panelButtons.SuspendLayout();
            this.panelCoded.SuspendLayout();
            this.stripTextEdit.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.txtInput);
            this.panelButtons.Controls.Add(this.panelCoded);
            this.panelButtons.Controls.Add(this.stripTextEdit);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // txtInput
            // 
            this.txtInput.AcceptsReturn = true;
            resources.ApplyResources(this.txtInput, "txtInput");
            this.txtInput.Name = "txtInput";
            this.txtInput.TextChanged += new System.EventHandler(this.txtInput_TextChanged);
            // 
            // panelCoded
            // 
            this.panelCoded.Controls.Add(this.label2);
            this.panelCoded.Controls.Add(this.label1);
            this.panelCoded.Controls.Add(this.termValueTextBox);
            this.panelCoded.Controls.Add(this.termCodeTextBox);
            this.panelCoded.Controls.Add(this.comboTerminologies);
            this.panelCoded.Controls.Add(this.chkCoded);
            resources.ApplyResources(this.panelCoded, "panelCoded");
            this.panelCoded.Name = "panelCoded";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // termValueTextBox
            // 
            resources.ApplyResources(this.termValueTextBox, "termValueTextBox");
            this.termValueTextBox.Name = "termValueTextBox";
            this.termValueTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CodedText_KeyPress);
            // 
            // termCodeTextBox
            // 
            resources.ApplyResources(this.termCodeTextBox, "termCodeTextBox");
            this.termCodeTextBox.Name = "termCodeTextBox";
            this.termCodeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CodedText_KeyPress);
            // 
            // comboTerminologies
            // 
            this.comboTerminologies.FormattingEnabled = true;
            resources.ApplyResources(this.comboTerminologies, "comboTerminologies");
            this.comboTerminologies.Name = "comboTerminologies";
            this.comboTerminologies.SelectedValueChanged += new System.EventHandler(this.CodedText_SelectedValueChanged);
            // 
            // chkCoded
            // 
            resources.ApplyResources(this.chkCoded, "chkCoded");
            this.chkCoded.Name = "chkCoded";
            this.chkCoded.UseVisualStyleBackColor = true;
            this.chkCoded.CheckedChanged += new System.EventHandler(this.chkCoded_CheckedChanged);
            // 
            // stripTextEdit
            // 
            resources.ApplyResources(this.stripTextEdit, "stripTextEdit");
            this.stripTextEdit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.stripTextEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.butRemove,
            this.butAdd,
            this.toolStripSeparator3,
            this.butSave,
            this.butLoad});
            this.stripTextEdit.Name = "stripTextEdit";
            this.stripTextEdit.Stretch = true;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // butRemove
            // 
            this.butRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.butRemove, "butRemove");
            this.butRemove.Name = "butRemove";
            this.butRemove.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // butAdd
            // 
            this.butAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.butAdd, "butAdd");
            this.butAdd.Name = "butAdd";
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // butSave
            // 
            this.butSave.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.butSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.butSave, "butSave");
            this.butSave.Name = "butSave";
            this.butSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // butLoad
            // 
            this.butLoad.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.butLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.butLoad, "butLoad");
            this.butLoad.Name = "butLoad";
            this.butLoad.Click += new System.EventHandler(this.cmdLoad_Click);
            // 
            // imgChecklist
            // 
            this.imgChecklist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgChecklist.ImageStream")));
            this.imgChecklist.TransparentColor = System.Drawing.Color.Transparent;
            this.imgChecklist.Images.SetKeyName(0, "");
            this.imgChecklist.Images.SetKeyName(1, "");
            this.imgChecklist.Images.SetKeyName(2, "");
            this.imgChecklist.Images.SetKeyName(3, "");
            // 
            // chkListValues
            // 
            this.chkListValues.CheckOnClick = true;
            resources.ApplyResources(this.chkListValues, "chkListValues");
            this.chkListValues.FormattingEnabled = true;
            this.chkListValues.Name = "chkListValues";
            this.chkListValues.Resize += new System.EventHandler(this.chkListValues_Resize);
            this.chkListValues.SelectedIndexChanged += new System.EventHandler(this.chkListValues_SelectedIndexChanged);
            this.chkListValues.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkLstAllowedValues_ItemCheck);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_CheckAll,
            this.toolStripSeparator2,
            this.toolStripButton_CheckOne});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButton_CheckAll
            // 
            this.toolStripButton_CheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_CheckAll.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.toolStripButton_CheckAll, "toolStripButton_CheckAll");
            this.toolStripButton_CheckAll.Name = "toolStripButton_CheckAll";
            this.toolStripButton_CheckAll.Click += new System.EventHandler(this.toolStripButton_CheckAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButton_CheckOne
            // 
            this.toolStripButton_CheckOne.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_CheckOne.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.toolStripButton_CheckOne, "toolStripButton_CheckOne");
            this.toolStripButton_CheckOne.Name = "toolStripButton_CheckOne";
            this.toolStripButton_CheckOne.Click += new System.EventHandler(this.toolStripButton_CheckOne_Click);
            // 
            // numericConstraint1
            // 
            this.numericConstraint1.Constraint = null;
            this.numericConstraint1.ConstraintType = NumericConstraint.variableType.Double;
            resources.ApplyResources(this.numericConstraint1, "numericConstraint1");
            this.numericConstraint1.Name = "numericConstraint1";
            this.numericConstraint1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericConstraint1_KeyPress);
            // 
            // CheckListConstraint3
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkListValues);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.numericConstraint1);
            this.Controls.Add(this.panelButtons);
            this.Name = "CheckListConstraint3";
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.panelCoded.ResumeLayout(false);
            this.panelCoded.PerformLayout();
            this.stripTextEdit.ResumeLayout(false);
            this.stripTextEdit.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.CheckedListBox chkListValues;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.ImageList imgChecklist;
        private System.Windows.Forms.ToolStrip stripTextEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton butRemove;
        private System.Windows.Forms.ToolStripButton butAdd;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton butLoad;
        private System.Windows.Forms.ComboBox comboTerminologies;
        private System.Windows.Forms.CheckBox chkCoded;
        private NumericConstraint numericConstraint1;
        private System.Windows.Forms.ToolStripButton butSave;
        private System.Windows.Forms.Panel panelCoded;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton_CheckAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton_CheckOne;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox termValueTextBox;
        private System.Windows.Forms.TextBox termCodeTextBox;
    }
}
