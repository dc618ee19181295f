namespace TemplateTool.Mapping
{
    partial class frmAttribute
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ListBox listAttributes;
        private System.Windows.Forms.CheckBox chkAll;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAttribute));
            this.listAttributes = new System.Windows.Forms.ListBox();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // listAttributes
            // 
            resources.ApplyResources(this.listAttributes, "listAttributes");
            this.listAttributes.FormattingEnabled = true;
            this.listAttributes.Name = "listAttributes";
            this.listAttributes.SelectedIndexChanged += new System.EventHandler(this.listAttributes_SelectedIndexChanged);
            // 
            // chkAll
            // 
            resources.ApplyResources(this.chkAll, "chkAll");
            this.chkAll.Name = "chkAll";
            this.chkAll.UseVisualStyleBackColor = true;
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            // 
            // frmAttribute
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.listAttributes);
            this.Controls.Add(this.chkAll);
            this.Name = "frmAttribute";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
