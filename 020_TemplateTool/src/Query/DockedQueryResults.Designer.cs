namespace TemplateTool.Query
{
    partial class DockedQueryResults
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
            this.components = new System.ComponentModel.Container();
            this.queryResultsGridView = new System.Windows.Forms.DataGridView();
            this.contextMenuExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportDataSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.exportAsCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.queryResultsGridView)).BeginInit();
            this.contextMenuExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // queryResultsGridView
            // 
            this.queryResultsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.queryResultsGridView.ContextMenuStrip = this.contextMenuExport;
            this.queryResultsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryResultsGridView.Location = new System.Drawing.Point(0, 0);
            this.queryResultsGridView.Name = "queryResultsGridView";
            this.queryResultsGridView.Size = new System.Drawing.Size(427, 273);
            this.queryResultsGridView.TabIndex = 0;
            // 
            // contextMenuExport
            // 
            this.contextMenuExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportDataSetToolStripMenuItem,
            this.exportAsCSVToolStripMenuItem});
            this.contextMenuExport.Name = "contextMenuExport";
            this.contextMenuExport.Size = new System.Drawing.Size(153, 70);
            // 
            // exportDataSetToolStripMenuItem
            // 
            this.exportDataSetToolStripMenuItem.Name = "exportDataSetToolStripMenuItem";
            this.exportDataSetToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportDataSetToolStripMenuItem.Text = "Export DataSet";
            this.exportDataSetToolStripMenuItem.Click += new System.EventHandler(this.exportDataSetToolStripMenuItem_Click);
            // 
            // exportAsCSVToolStripMenuItem
            // 
            this.exportAsCSVToolStripMenuItem.Name = "exportAsCSVToolStripMenuItem";
            this.exportAsCSVToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportAsCSVToolStripMenuItem.Text = "Export as CSV";
            this.exportAsCSVToolStripMenuItem.Click += new System.EventHandler(this.exportAsCSVToolStripMenuItem_Click);
            // 
            // DockedQueryResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 273);
            this.Controls.Add(this.queryResultsGridView);
            this.Name = "DockedQueryResults";
            this.TabText = "DockedQueryResults";
            this.Text = "DockedQueryResults";
            ((System.ComponentModel.ISupportInitialize)(this.queryResultsGridView)).EndInit();
            this.contextMenuExport.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView queryResultsGridView;
        private System.Windows.Forms.ContextMenuStrip contextMenuExport;
        private System.Windows.Forms.ToolStripMenuItem exportDataSetToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem exportAsCSVToolStripMenuItem;
    }
}
