namespace TemplateTool.Mapping
{
    partial class dockedMap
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dockedMap));
            this.mappingsDataGridView = new System.Windows.Forms.DataGridView();
            this.templatePathDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Attribute = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Input = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.testDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Note = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtMappingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mapping = new TemplateTool.Mapping.mapping();
            this.resultDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.scFiles = new System.Windows.Forms.SplitContainer();
            this.gbTemplate = new System.Windows.Forms.GroupBox();
            this.txtTemplate = new System.Windows.Forms.TextBox();
            this.dtMapBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gbMap = new System.Windows.Forms.GroupBox();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.mappingBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mappingsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMappingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mapping)).BeginInit();
            this.scFiles.Panel1.SuspendLayout();
            this.scFiles.Panel2.SuspendLayout();
            this.scFiles.SuspendLayout();
            this.gbTemplate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtMapBindingSource)).BeginInit();
            this.gbMap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // mappingsDataGridView
            // 
            this.mappingsDataGridView.AllowDrop = true;
            this.mappingsDataGridView.AutoGenerateColumns = false;
            this.mappingsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mappingsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mappingsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.templatePathDataGridViewTextBoxColumn,
            this.Attribute,
            this.DataType,
            this.Input,
            this.Type,
            this.testDataGridViewTextBoxColumn,
            this.ClassType,
            this.Note});
            this.mappingsDataGridView.DataSource = this.dtMappingsBindingSource;
            resources.ApplyResources(this.mappingsDataGridView, "mappingsDataGridView");
            this.mappingsDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.mappingsDataGridView.Name = "mappingsDataGridView";
            this.mappingsDataGridView.RowTemplate.Height = 24;
            this.mappingsDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.mappingsDataGridView_DragOver);
            this.mappingsDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.mappingsDataGridView_DragDrop);
            // 
            // templatePathDataGridViewTextBoxColumn
            // 
            this.templatePathDataGridViewTextBoxColumn.DataPropertyName = "TemplatePath";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.templatePathDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.templatePathDataGridViewTextBoxColumn.FillWeight = 111.7396F;
            resources.ApplyResources(this.templatePathDataGridViewTextBoxColumn, "templatePathDataGridViewTextBoxColumn");
            this.templatePathDataGridViewTextBoxColumn.Name = "templatePathDataGridViewTextBoxColumn";
            // 
            // Attribute
            // 
            this.Attribute.DataPropertyName = "Attribute";
            this.Attribute.FillWeight = 45F;
            resources.ApplyResources(this.Attribute, "Attribute");
            this.Attribute.Name = "Attribute";
            // 
            // DataType
            // 
            this.DataType.DataPropertyName = "DataType";
            this.DataType.FillWeight = 50F;
            resources.ApplyResources(this.DataType, "DataType");
            this.DataType.Items.AddRange(new object[] {
            "DV_ANY",
            "DV_BOOLEAN",
            "DV_CODED_TEXT",
            "DV_COUNT",
            "DV_DATE",
            "DV_DATE_TIME",
            "DV_DURATION",
            "DV_IDENTIFIER",
            "DV_INTERVAL",
            "DV_MULTI_MEDIA",
            "DV_ORDINAL",
            "DV_PARSABLE",
            "DV_QUANTITY",
            "DV_RATIO",
            "DV_STATE",
            "DV_TEXT",
            "DV_TIME",
            "DV_URI"});
            this.DataType.Name = "DataType";
            this.DataType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DataType.Sorted = true;
            this.DataType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Input
            // 
            this.Input.DataPropertyName = "Input";
            resources.ApplyResources(this.Input, "Input");
            this.Input.Name = "Input";
            // 
            // Type
            // 
            this.Type.DataPropertyName = "Type";
            this.Type.FillWeight = 40F;
            resources.ApplyResources(this.Type, "Type");
            this.Type.Items.AddRange(new object[] {
            "Literal",
            "Xpath"});
            this.Type.Name = "Type";
            // 
            // testDataGridViewTextBoxColumn
            // 
            this.testDataGridViewTextBoxColumn.DataPropertyName = "Test";
            this.testDataGridViewTextBoxColumn.FillWeight = 111.7396F;
            resources.ApplyResources(this.testDataGridViewTextBoxColumn, "testDataGridViewTextBoxColumn");
            this.testDataGridViewTextBoxColumn.Name = "testDataGridViewTextBoxColumn";
            // 
            // ClassType
            // 
            this.ClassType.DataPropertyName = "ClassType";
            this.ClassType.FillWeight = 50F;
            resources.ApplyResources(this.ClassType, "ClassType");
            this.ClassType.Name = "ClassType";
            // 
            // Note
            // 
            this.Note.DataPropertyName = "Note";
            resources.ApplyResources(this.Note, "Note");
            this.Note.Name = "Note";
            // 
            // dtMappingsBindingSource
            // 
            this.dtMappingsBindingSource.DataMember = "dtMappings";
            this.dtMappingsBindingSource.DataSource = this.mapping;
            // 
            // mapping
            // 
            this.mapping.DataSetName = "mapping";
            this.mapping.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // resultDataGridViewCheckBoxColumn
            // 
            this.resultDataGridViewCheckBoxColumn.DataPropertyName = "Result";
            this.resultDataGridViewCheckBoxColumn.FillWeight = 30F;
            resources.ApplyResources(this.resultDataGridViewCheckBoxColumn, "resultDataGridViewCheckBoxColumn");
            this.resultDataGridViewCheckBoxColumn.Name = "resultDataGridViewCheckBoxColumn";
            this.resultDataGridViewCheckBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // scFiles
            // 
            resources.ApplyResources(this.scFiles, "scFiles");
            this.scFiles.Name = "scFiles";
            // 
            // scFiles.Panel1
            // 
            this.scFiles.Panel1.Controls.Add(this.gbTemplate);
            // 
            // scFiles.Panel2
            // 
            this.scFiles.Panel2.Controls.Add(this.gbMap);
            // 
            // gbTemplate
            // 
            this.gbTemplate.Controls.Add(this.txtTemplate);
            resources.ApplyResources(this.gbTemplate, "gbTemplate");
            this.gbTemplate.Name = "gbTemplate";
            this.gbTemplate.TabStop = false;
            // 
            // txtTemplate
            // 
            this.txtTemplate.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dtMapBindingSource, "TemplateFile", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.txtTemplate, "txtTemplate");
            this.txtTemplate.Name = "txtTemplate";
            // 
            // dtMapBindingSource
            // 
            this.dtMapBindingSource.DataMember = "dtMap";
            this.dtMapBindingSource.DataSource = this.mapping;
            // 
            // gbMap
            // 
            this.gbMap.Controls.Add(this.txtInput);
            resources.ApplyResources(this.gbMap, "gbMap");
            this.gbMap.Name = "gbMap";
            this.gbMap.TabStop = false;
            // 
            // txtInput
            // 
            this.txtInput.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dtMapBindingSource, "InputFile", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.txtInput, "txtInput");
            this.txtInput.Name = "txtInput";
            // 
            // mappingBindingSource
            // 
            this.mappingBindingSource.DataSource = this.mapping;
            this.mappingBindingSource.Position = 0;
            // 
            // dockedMap
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mappingsDataGridView);
            this.Controls.Add(this.scFiles);
            this.Name = "dockedMap";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dockedMap_FormClosing);
            this.Load += new System.EventHandler(this.dockedMap_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mappingsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMappingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mapping)).EndInit();
            this.scFiles.Panel1.ResumeLayout(false);
            this.scFiles.Panel2.ResumeLayout(false);
            this.scFiles.ResumeLayout(false);
            this.gbTemplate.ResumeLayout(false);
            this.gbTemplate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtMapBindingSource)).EndInit();
            this.gbMap.ResumeLayout(false);
            this.gbMap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView mappingsDataGridView;
        private System.Windows.Forms.SplitContainer scFiles;
        private System.Windows.Forms.GroupBox gbTemplate;
        private System.Windows.Forms.TextBox txtTemplate;
        private System.Windows.Forms.GroupBox gbMap;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.BindingSource dtMappingsBindingSource;
        private mapping mapping;
        private System.Windows.Forms.BindingSource mappingBindingSource;
        private System.Windows.Forms.BindingSource dtMapBindingSource;
        private System.Windows.Forms.DataGridViewCheckBoxColumn resultDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn templatePathDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Attribute;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Input;
        private System.Windows.Forms.DataGridViewComboBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn testDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClassType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Note;
    }
}
