using System.Windows.Forms;
namespace TemplateTool.RMAttributes {
    partial class RMAttributesDock {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RMAttributesDock));
            this.rmAttributesGrid = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.rmAttributesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // rmAttributesGrid
            // 
            this.rmAttributesGrid.AllowUserToAddRows = false;
            this.rmAttributesGrid.AllowUserToDeleteRows = false;
            this.rmAttributesGrid.AllowUserToResizeColumns = false;
            this.rmAttributesGrid.AllowUserToResizeRows = false;
            this.rmAttributesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.rmAttributesGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.rmAttributesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.rmAttributesGrid, "rmAttributesGrid");
            this.rmAttributesGrid.MultiSelect = false;
            this.rmAttributesGrid.Name = "rmAttributesGrid";
            this.rmAttributesGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.rmAttributesGrid.RowHeadersVisible = false;
            this.rmAttributesGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.rmAttributesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.rmAttributesGrid.ShowEditingIcon = false;
            this.rmAttributesGrid.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.rmAttributesGrid_RowPrePaint);
            this.rmAttributesGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.rmAttributesGrid_CellEndEdit);
            this.rmAttributesGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.rmAttributesGrid_CellContentClick);
            // 
            // RMAttributesDock
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rmAttributesGrid);
            this.Name = "RMAttributesDock";
            this.Tag = global::TemplateTool.FindResource.GetString("ReferenceModelAttributes");
            ((System.ComponentModel.ISupportInitialize)(this.rmAttributesGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        
        #region Controls
        private DataGridView rmAttributesGrid;
#endregion Controls
    }
}
