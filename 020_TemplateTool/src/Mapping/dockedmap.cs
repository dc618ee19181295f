using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

using TemplateTool.Properties;
using WeifenLuo.WinFormsUI.Docking;
using EhrClasses.Paths;

namespace TemplateTool.Mapping
{
    public partial class dockedMap : DockContent, ITemplateToolWindow
    {

        #region "Class Constructors"

        public dockedMap()
        {
            InitializeComponent();
            // Only dtMappings is watched, so edits to dtMap (the template and input file boxes)
            // never mark the window dirty.
            this.mapping.dtMappings.RowChanged += new DataRowChangeEventHandler(MappingsRowChanged);
            // the map's one dtMap row, which the template and input file boxes are bound to
            this.mapping.dtMap.Rows.Add(this.mapping.dtMap.NewRow());
            // a click into the grid makes the map the active window (under Mono it may move no focus)
            mappingsDataGridView.MouseDown += delegate { windowsManager.ActivateWindow(this); };
        }

        #endregion

        #region "Events"

        public event WindowEdited IsDirtyChanged;
        public event ErrorsToDisplay DisplayErrors;


        #endregion

        #region "Public properties"

        public DataGridView DataGrid
        {
            get { return mappingsDataGridView; }
        }



        #endregion



        #region "Window Event Handlers"
        /// <summary>
        /// Trap the data set and form data changes, and save the state as dirty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MappingsRowChanged(object sender, DataRowChangeEventArgs e)
        {
            // The flag is set only for Add, Change and Delete. The Commit raised by AcceptChanges
            // when saving leaves it untouched.
            if (e.Action == DataRowAction.Add | e.Action == DataRowAction.Change | e.Action == DataRowAction.Delete)
            {
                _is_dirty = true;
            }
        }

        public bool IsNew
        {
            get { return _is_new; }
        }



        private void dockedMap_Load(object sender, EventArgs e)
        {

        }
     

        private void dockedMap_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (IsDirty)
            {
                // Closing is cancelled when the user picks Cancel in the prompt or dismisses the
                // Save As dialog.
                if (!SaveFile(true))
                {
                    e.Cancel = true;
                }
            }
        }



        #endregion

        #region "File handling"


        /// <summary>
        /// Serialises the current rows with WriteXml's default mode, which leaves out the schema.
        /// </summary>
        public string GetXml()
        {

           System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.IO.StringWriter writer = new System.IO.StringWriter(sb);
            this.mapping.WriteXml(writer);

            return writer.ToString();
        }

        /// <summary>
        /// Load a specified filename
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool OpenFile(string fileName)
        {
            try
            {
                // ReadXml merges into existing data, so the old rows are cleared first. On failure
                // ReadMap puts the old rows back, and the file name and flags keep their previous
                // values.
                ReadMap(fileName);
                _file_name = fileName;
                // Must come after ReadXml, because loading raises RowChanged with Add for every
                // row and so sets the flag.
                _is_dirty = false;
                _is_new = false;

                // The tab shows only the bracketed file name, not the full path.
                base.TabText = string.Format("[{0}]", System.IO.Path.GetFileName(FileName));
                return true;
            }
            catch (System.Exception err)
            {
                MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, fileName, err.Message),
                                            InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


        }

        /// <summary>
        /// Load a user defined filename
        /// </summary>
        /// <returns></returns>
        public bool OpenFile()
        {
            OpenFileDialog of = new OpenFileDialog ();
            of.Title = InternationalisationText.OceanTemplateDesigner + InternationalisationText.OpenMap;
            of.DefaultExt = "eam";
            of.Filter = InternationalisationText.MapsAllFilter;
            of.CheckFileExists = true;
            of.RestoreDirectory = true;
            of.InitialDirectory =Settings.Default.MapPath;

            if (of.ShowDialog() == DialogResult.OK)
            {

                try
                {

                    ReadMap(of.FileName);
                    _file_name = of.FileName;
                    _is_dirty = false;
                    _is_new = false;

                    base.TabText = string.Format("[{0}]", System.IO.Path.GetFileName(FileName));
                    return true;
                }
                catch (System.Exception err)
                {
                    MessageBox.Show(string.Format(InternationalisationText.ErrorLoading,of.FileName,  err.Message),
                                                InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return false;
        }

        public bool SaveFileAs()
        {
            SaveFileDialog  sd = new SaveFileDialog();
            sd.FileName  = _file_name;
            sd.DefaultExt = "eam";
            sd.AddExtension = true;
            sd.Filter = InternationalisationText.MapFileFilter;
            sd.CheckPathExists = true;
            sd.Title = InternationalisationText.OceanTemplateDesigner + InternationalisationText.SaveMap;
            sd.InitialDirectory  = Settings.Default.MapPath;

            if(sd.ShowDialog() == DialogResult.OK){
                this.Cursor = Cursors.WaitCursor;
                _file_name = sd.FileName;
                // Marks all rows unchanged before writing. The resulting Commit events do not
                // touch the dirty flag.
                this.mapping.AcceptChanges();
                this.mapping .WriteXml (_file_name );
                _is_new = false;
                _is_dirty = false;

                
                base.TabText = string.Format("[{0}]", System.IO.Path.GetFileName(FileName));
                this.Cursor = Cursors.Default;
                return true;
            }

            return false;

        }

        /// <summary>
        /// Save an eam-file 
        /// </summary>
        /// <param name="requestPermission">If set to <c>true</c> [request permission].</param>
        /// <returns></returns>
        public bool SaveFile(bool requestPermission)
        {
            if (requestPermission)
            {
                switch (MessageBox.Show(string.Format(InternationalisationText.SaveChangesTo, _file_name),InternationalisationText.OceanTemplateDesigner , MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        return SaveFile();
                    case DialogResult.No:
                        // No returns true, so the window closes and the changes are discarded.
                        return true;
                    case DialogResult.Cancel:
                        return false;
                    default:
                        return false;
                }

            }
            else
                return false;
        }


        public bool SaveFile()
        {
            //we're saving the file for the first time
            if (_is_new)
            {
                // A new map has no file yet, so the Save As dialog is shown. It starts from the
                // name "New map".
                return SaveFileAs();
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
                this.mapping.AcceptChanges();
                // Writes over the current file without asking.
                mapping.WriteXml(_file_name);
                _is_new = false;
                _is_dirty = false;
                this.Cursor = Cursors.Default;
                return true;
            }
        }

        #endregion


        /// <summary>
        /// The format of the dragged template node or input file node, named by its type; null
        /// for any other payload.
        /// </summary>
        private static string DraggedNodeFormat(IDataObject data)
        {
            if (data.GetDataPresent(typeof(TreeEhrNode)))
                return typeof(TreeEhrNode).FullName;
            if (data.GetDataPresent(typeof(TreeXmlNode)))
                return typeof(TreeXmlNode).FullName;
            return null;
        }

        /// <summary>
        /// Adds a row to the map while the grid shows no new row: under Mono a grid showing its
        /// new row takes the first row coming into an empty table for that new row, starts another
        /// one in the list and leaves the added row out.
        /// </summary>
        private void AddMappingRow(DataRow row)
        {
            mappingsDataGridView.AllowUserToAddRows = false;
            this.mapping.Tables["dtMappings"].Rows.Add(row);
            mappingsDataGridView.AllowUserToAddRows = true;
        }

        /// <summary>
        /// Reads a map file in place of the current rows while the grid shows no new row (see
        /// AddMappingRow).
        /// </summary>
        private void ReadMap(string fileName)
        {
            mappingsDataGridView.AllowUserToAddRows = false;
            bool dirty = _is_dirty;
            DataSet kept = this.mapping.Copy();
            try
            {
                this.mapping.Clear();
                this.mapping.ReadXml(fileName);
                if (this.mapping.dtMap.Rows.Count == 0)
                {
                    this.mapping.dtMap.Rows.Add(this.mapping.dtMap.NewRow());
                }
            }
            catch
            {
                // A file that cannot be read leaves the window with the rows it held.
                this.mapping.Clear();
                this.mapping.Merge(kept);
                _is_dirty = dirty;
                throw;
            }
            finally
            {
                mappingsDataGridView.AllowUserToAddRows = true;
            }
        }

        private void mappingsDataGridView_DragOver(object sender, DragEventArgs e)
        {

            Point p = this.mappingsDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = mappingsDataGridView.HitTest(p.X, p.Y);
            // A column header (row -1) has no row to take the drop.
            int c = hit.RowIndex < 0 ? -1 : hit.ColumnIndex;

            String format = DraggedNodeFormat(e.Data);
            // Only a dragged template node or input file node is taken, by its type, however many
            // data formats the payload reports.
            if (format != null)
            {
                switch (format.ToLowerInvariant ())
                {
                    //dragging a tree node within a template
                    case "templatetool.treeehrnode":
                        // Template nodes may only land on column 0, the TemplatePath column.
                        if (c == 0)
                        {
                            //to the first column
                            e.Effect = DragDropEffects.Copy;
                        }
                        else
                            e.Effect = DragDropEffects.None;

                        break;
                    //dragging a tree node from an input file
                    case "templatetool.treexmlnode":
                        // Columns are 0 TemplatePath, 1 Attribute, 2 DataType, 3 Input, 4 Type, 5
                        // Test, 6 ClassType, 7 Note.
                        if (c == 3 | c == 5 | c == 6)
                        {
                            e.Effect = DragDropEffects.Copy;

                        }
                        else
                            e.Effect = DragDropEffects.None;



                        break;
                    default:
                        e.Effect = DragDropEffects.None;
                        break;
                }

            }
            else
                e.Effect = DragDropEffects.None;

        }

        private void mappingsDataGridView_DragDrop(object sender, DragEventArgs e)
        {

            //Get our location from the distance
            //between our upper-left corner and the inherited pointer location.
            Point p = this.mappingsDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo c = this.mappingsDataGridView.HitTest(p.X, p.Y);
            String format = DraggedNodeFormat(e.Data);
            if (format != null)
            {

                switch (format.ToLowerInvariant ())
                {
                    case "templatetool.treeehrnode":

                        TreeEhrNode n = (TreeEhrNode)e.Data.GetData(format);
                        if (n != null)
                        {
                            string  templateFile = n.TemplateFileName();
                            // txtTemplate is bound to dtMap.TemplateFile with OnPropertyChanged,
                            // so setting Text writes straight into the data set. It is only set
                            // when the value differs.
                            if (this.txtTemplate.Text !=templateFile )
                                this.txtTemplate.Text =templateFile;
                            String [] attributes = PathProcessor.GetAttributePaths (n.EhrObject );
                            string att = "??";
                            DialogResult dr = DialogResult.Ignore;
                            if (attributes.Length == 1)
                            {
                                att = attributes[0];
                            }
                            else
                            {
                                frmAttribute f = new frmAttribute();
                                f.listAttributes.Items.AddRange((object [])attributes );
                                dr =f.ShowDialog();
                                if (dr == DialogResult.OK)
                                {
                                    // The attribute form leaves the chosen list index in its Tag.
                                    att = attributes[(int)f.Tag ];
                                }

                                else
                                {
                                    // Any result other than OK falls back to the first attribute.
                                    att = attributes[0];
                                }

                            }
                            openEhrDataType  datatype;
                            // Only the "/value" attribute of an ELEMENT takes its data type from
                            // the element's constraint. Every other drop is typed DV_TEXT.
                            if(n.EhrTypeAsString().ToLowerInvariant () == "ehrclasses.element" && att =="/value")
                            {
                                datatype = openEhrClass.GetDataType (((EhrClasses.ELEMENT )n.EhrObject).DataValue .DataConstraint);
                            }
                            else
                            {
                                datatype = openEhrDataType.DV_TEXT;
                            }

                            


                            //we've dragged a tree Node into the first column
                            //check if we're on a new row in datagrid
                            if (mappingsDataGridView.Rows[c.RowIndex].IsNewRow)
                            {
                                DataRow dr2 = this.mapping.Tables["dtMappings"].NewRow();
                                dr2["TemplatePath"] = n.EhrPath();
                                dr2["Attribute"] =att;
                                dr2["DataType"] = datatype.ToString ();
                                dr2["ClassType"] = openEhrClass.GetClassType (n.EhrTypeAsString()).ToString();
                                AddMappingRow(dr2);
                            }
                            else
                            {
                                //we're in an existing cell
                                if (mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value  == null)
                                {
                                    //we've an empty cell

                                    //Cancel the current edit
                                    mappingsDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
                                    // Edit mode is switched to programmatic around these
                                    // assignments so an open cell editor cannot take over. It is
                                    // then put back to EditOnKeystroke, the designer's setting.
                                    mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value = n.EhrPath();

                                    mappingsDataGridView["Attribute", c.RowIndex].Value = att;
                                    mappingsDataGridView["DataType", c.RowIndex].Value = datatype.ToString ();
                                    mappingsDataGridView["ClassType", c.RowIndex].Value = openEhrClass.GetClassType (n.EhrTypeAsString()).ToString();


                                    this.mappingsDataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;
                                }
                                else
                                {
                                    //we've an occupado cell
                                    DialogResult ask = MessageBox.Show(InternationalisationText.OverWritethisEntry, InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                    // Yes overwrites this row, No appends a new row with the same
                                    // values, and Cancel leaves the grid as it is.
                                    switch (ask)
                                    {
                                        case DialogResult.Cancel:
                                            break;
                                        case DialogResult.Yes:

                                            //Cancel the current edit
                                            mappingsDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;

                                            mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value  = n.EhrPath();
                                            mappingsDataGridView["Attribute", c.RowIndex].Value = att;
                                            mappingsDataGridView["DataType", c.RowIndex] .Value = datatype.ToString ();
                                            mappingsDataGridView["ClassType", c.RowIndex].Value  = openEhrClass.GetClassType (n.EhrTypeAsString()).ToString();


                                            this.mappingsDataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;

                                            break;
                                        case DialogResult.No:
                                            //Append new row

                                            DataRow dr2 = this.mapping.Tables["dtMappings"].NewRow();
                                            dr2["TemplatePath"] = n.EhrPath();
                                            dr2["Attribute"] =att;
                                            dr2["DataType"] = datatype.ToString ();
                                            dr2["ClassType"] = openEhrClass.GetClassType (n.EhrTypeAsString()).ToString();
                                            AddMappingRow(dr2);

                                            break;
                                        default:
                                            break;
                                    }
                                }

                            }

                            //check if there are any other paths to copy
                            if (dr == DialogResult.Yes)
                            {
                                // Each attribute after the first gets its own row, with only
                                // TemplatePath and Attribute filled in.
                                for (int i = 1; i < attributes.Length; i++)
                                {
                                    string curr_att=attributes[i];

                                    DataRow dr2 = this.mapping.Tables["dtMappings"].NewRow();
                                    dr2["TemplatePath"] = n.EhrPath();
                                    dr2["Attribute"] = curr_att;
                                    AddMappingRow(dr2);
                                }
                            }

                        }
                        break;
                    case "templatetool.treexmlnode":
                        //we've dragged a tree Node into any column except the first
                        TreeXmlNode n1 = (TreeXmlNode)e.Data.GetData(format);
                        if (n1 != null)
                        {
                            // txtInput is bound to dtMap.InputFile, so changing its text updates
                            // the map row.
                            string inputFile = n1.InputFileName();
                            if (this.txtInput.Text !=inputFile )
                                this.txtInput.Text =inputFile ;

                            string s = string.Format("{0}{1}","/",n1.FullPath);

                            //fix for append attribute to input path column 3 and 6
                            if ((c.ColumnIndex == 3 | c.ColumnIndex == 6) && s.Contains("="))
                            {
                                // Keeps everything before the last "=" minus one more character,
                                // so the character just before "=" is dropped too. Example: "/a/b
                                // =c" has "=" at index 5, giving Substring(0, 4) = "/a/b". A node
                                // without a value ("/a/b") is its path as it is.
                                s = s.Substring(0, s.LastIndexOf("=")- 1);
                            }
                          



                            // An input path cannot start a row; a template path has to be dropped
                            // first.
                            if (mappingsDataGridView.Rows[c.RowIndex].IsNewRow)
                            {

                                MessageBox.Show(InternationalisationText.AddPathFirst, InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return ;

                            }
                            else
                            {
                                //we've an existing cell
                                if (mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value  is System.DBNull)
                                {
                                    //we've an empty cell

                                    //Cancel the current edit
                                    mappingsDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
                                    mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value = s;
                                    //allign type
                                    if (c.ColumnIndex == 3)
                                    {
                                        // Sets the column to the right of the drop column, Type,
                                        // whose list holds only "Literal" and "Xpath".
                                        mappingsDataGridView[c.ColumnIndex + 1, c.RowIndex].Value = "Xpath";
                                    }
                                    this.mappingsDataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;

                                }
                                else
                                {
                                    //we've an occupied cell
                                    if (MessageBox.Show(string.Format(InternationalisationText.Overwrite, mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value, s), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                    {

                                        //Cancel the current edit
                                        mappingsDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;

                                        mappingsDataGridView[c.ColumnIndex, c.RowIndex].Value = s;
                                        //alligh type
                                        if (c.ColumnIndex == 3)
                                        {
                                            mappingsDataGridView[c.ColumnIndex + 1, c.RowIndex].Value = "Xpath";
                                        }

                                        this.mappingsDataGridView.EditMode = DataGridViewEditMode.EditOnKeystroke;

                                    }
                                }

                            }
                        }

                        break;
                    default:
                        return;
                }
            }

        }
        #region ITemplateToolWindow Members

        public dockedFormType WindowType
        {
            get { return dockedFormType.Map; }
        }


        public WindowsManager WindowsManager { get { return this.windowsManager; } set { windowsManager = value; } }

        public bool IsDirty
        {
            get { return _is_dirty; }
        }

        /// <summary>
        /// Several map windows may be open at once.
        /// </summary>
        public bool SingleInstanceOnly
        {
            get { return false; }
        }
        public string FileName
        {
            get { return _file_name; }
        }

        public void ShowDefault(DockPanel dockPanelTemplateTool)
        {
            // The map window docks along the bottom of the panel.
            base.Show(dockPanelTemplateTool, DockState.DockBottom);
        }




        #endregion

        #region "Private members"
        private bool _is_dirty = false;
        /// <summary>
        /// A new window counts as unsaved and clean until a file is opened or saved.
        /// </summary>
        private bool _is_new = true;
        private string _file_name = "New map";
        private WindowsManager windowsManager;
        #endregion
    }
}
