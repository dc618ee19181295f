namespace TemplateTool.FormDesigner
{
    partial class DockedEhrGateSession
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ehrDataGridView = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.subjectIdTextBox = new System.Windows.Forms.TextBox();
            this.ehrGateLoginButton = new TemplateTool.FormDesigner.LoginButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ehrDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ehrDataGridView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.subjectIdTextBox);
            this.splitContainer1.Panel2.Controls.Add(this.ehrGateLoginButton);
            this.splitContainer1.Size = new System.Drawing.Size(573, 330);
            this.splitContainer1.SplitterDistance = 258;
            this.splitContainer1.TabIndex = 0;
            // 
            // ehrDataGridView
            // 
            this.ehrDataGridView.AllowUserToAddRows = false;
            this.ehrDataGridView.AllowUserToDeleteRows = false;
            this.ehrDataGridView.AllowUserToOrderColumns = true;
            this.ehrDataGridView.AllowUserToResizeRows = false;
            this.ehrDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ehrDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ehrDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ehrDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.ehrDataGridView.Location = new System.Drawing.Point(0, 0);
            this.ehrDataGridView.MultiSelect = false;
            this.ehrDataGridView.Name = "ehrDataGridView";
            this.ehrDataGridView.ReadOnly = true;
            this.ehrDataGridView.RowHeadersVisible = false;
            this.ehrDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ehrDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ehrDataGridView.ShowCellErrors = false;
            this.ehrDataGridView.ShowCellToolTips = false;
            this.ehrDataGridView.ShowEditingIcon = false;
            this.ehrDataGridView.ShowRowErrors = false;
            this.ehrDataGridView.Size = new System.Drawing.Size(573, 258);
            this.ehrDataGridView.TabIndex = 1;
            this.ehrDataGridView.SelectionChanged += new System.EventHandler(this.ehrDataGridView_SelectionChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Subject Id:";
            // 
            // subjectIdTextBox
            // 
            this.subjectIdTextBox.Location = new System.Drawing.Point(67, 3);
            this.subjectIdTextBox.Name = "subjectIdTextBox";
            this.subjectIdTextBox.Size = new System.Drawing.Size(142, 20);
            this.subjectIdTextBox.TabIndex = 1;
            this.subjectIdTextBox.TextChanged += new System.EventHandler(this.subjectIdTextBox_TextChanged);
            // 
            // ehrGateLoginButton
            // 
            this.ehrGateLoginButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ehrGateLoginButton.Location = new System.Drawing.Point(485, 3);
            this.ehrGateLoginButton.Name = "ehrGateLoginButton";
            this.ehrGateLoginButton.Size = new System.Drawing.Size(76, 23);
            this.ehrGateLoginButton.State = TemplateTool.FormDesigner.LogInButtomState.loggedOut;
            this.ehrGateLoginButton.TabIndex = 0;
            this.ehrGateLoginButton.Text = "Log-In";
            this.ehrGateLoginButton.UseVisualStyleBackColor = true;
            this.ehrGateLoginButton.Click += new System.EventHandler(this.ehrGateLoginButton_Click);
            // 
            // DockedEhrGateSession
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 330);
            this.Controls.Add(this.splitContainer1);
            this.Name = "DockedEhrGateSession";
            this.TabText = "EhrGate Configuration";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ehrDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private LoginButton ehrGateLoginButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox subjectIdTextBox;
        private System.Windows.Forms.DataGridView ehrDataGridView;
    }
}
