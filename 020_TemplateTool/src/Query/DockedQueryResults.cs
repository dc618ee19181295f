/*
 * Shows a query's DataTable in a docked grid, rewriting three-part "::" coded values for display,
 * and lets the user export that table as XML with its schema or as CSV. DisplayResults has to run
 * first: it rewrites the table in place, binds it to the grid and keeps it in result, which both
 * export handlers read. As a dock window it reports itself as the query-results type, is never
 * dirty or new, allows many instances and docks at the bottom when shown by default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool.Query
{
    public partial class DockedQueryResults : DockContent, ITemplateToolWindow
    {
        /// <summary>
        /// Separator for coded values; MassageResults splits on it and rebuilds the value with the
        /// same text.
        /// </summary>
        string[] splitCode = new[]{"::"};
        private WindowsManager windowsManager;
        /// <summary>
        /// The same table object the grid shows, already rewritten by MassageResults; null until
        /// DisplayResults runs.
        /// </summary>
        private DataTable result;

        public DockedQueryResults()
        {
            InitializeComponent();
        }

        #region ITemplateToolWindow

        dockedFormType ITemplateToolWindow.WindowType
        {
            get { return dockedFormType.QueryResults; }
        }



        WindowsManager ITemplateToolWindow.WindowsManager
        {
            get { return windowsManager; }
            set { windowsManager = value; }
        }



        public event ErrorsToDisplay DisplayErrors;

        public event WindowEdited IsDirtyChanged;

        bool ITemplateToolWindow.IsDirty
        {
            get { return false; }
        }

        bool ITemplateToolWindow.IsNew
        {
            get { return false; }
        }

        bool ITemplateToolWindow.SingleInstanceOnly
        {
            get { return false; }
        }

        string ITemplateToolWindow.FileName
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        bool ITemplateToolWindow.SaveFile()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool ITemplateToolWindow.SaveFile(bool requestPermission)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool ITemplateToolWindow.SaveFileAs()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool ITemplateToolWindow.OpenFile()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool ITemplateToolWindow.OpenFile(string fileName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void ITemplateToolWindow.ShowDefault(DockPanel dockPanelTemplateTool)
        {
            Show(dockPanelTemplateTool, DockState.DockBottom);
        }

        #endregion

        internal void DisplayResults(DataTable resultTable)
        {
            // MassageResults changes the table in place and returns it, so the grid and result
            // share one object; a 42-row table gives the tab text "Query Results - returned 42
            // rows".
            queryResultsGridView.DataSource = MassageResults(resultTable);
            result = resultTable;
            TabText = "Query Results - returned " + resultTable.Rows.Count + " rows";
        }

        private DataTable MassageResults(DataTable resultTable)
        {
            foreach (DataRow row in resultTable.Rows)
            {
                for (int j = 0; j < row.ItemArray.Length; j++)
                {
                    string s = row[j].ToString();
                    // RemoveEmptyEntries drops empty pieces, so "a::::b::c" still yields three
                    // parts, while values with two or four parts stay as they are.
                    string[] codes = s.Split(splitCode, StringSplitOptions.RemoveEmptyEntries);
                    if (codes.Length == 3)
                    {
                        // Reverses the three parts, so "snomed::123::Heart" becomes
                        // "Heart::123::SNOMED-CT".
                        string modified = codes[2] + "::" + codes[1] +
                                          "::" + FixSnomed(codes[0]);
                        row[j] = modified;
                    }
                }
            }
            // Marks the rewritten rows as unchanged, so the rewrite becomes the table's current
            // state instead of pending edits.
            resultTable.AcceptChanges();
            return resultTable;
        }

        private string FixSnomed(string code)
        {
            // Only the exact lowercase "snomed" is renamed; any other text passes through
            // unchanged.
            if (code == "snomed")
            {
                code = "SNOMED-CT";
            }
            return code;
        }

        private void exportDataSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing to export before DisplayResults has stored a table.
            if (result == null)
                return;
            saveFileDialog1.DefaultExt = ".xml";
            saveFileDialog1.Title = "Export DataSet";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            // Copies the data into all-string columns, so the written schema declares every column
            // as string whatever the query's column types were.
            DataTable dt = new DataTable("ExportTable");
            foreach (DataColumn dc in result.Columns)
            {
                dt.Columns.Add(dc.ColumnName, typeof(string));
            }
            foreach (DataRow dr in result.Rows)
            {
                dt.Rows.Add(dr.ItemArray);
            }
            // WriteSchema puts the schema inline with the data in the same file.
            dt.WriteXml(saveFileDialog1.FileName, XmlWriteMode.WriteSchema, false);
        }

        /// <summary>
        /// A line of column names, then a line per row; a value holding a comma, a quote or a line
        /// break is quoted, its quotes doubled.
        /// </summary>
        private void exportAsCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog1.DefaultExt = ".csv";
            saveFileDialog1.Title = "Export as CSV";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            using (StreamWriter writer = new StreamWriter(saveFileDialog1.FileName))
            {
                List<string> names = new List<string>();
                foreach (DataColumn dc in result.Columns)
                {
                    names.Add(CsvValue(dc.ColumnName));
                }
                writer.WriteLine(string.Join(",", names.ToArray()));
                foreach (DataRow dr in result.Rows)
                {
                    List<string> values = new List<string>();
                    foreach (object value in dr.ItemArray)
                    {
                        values.Add(CsvValue(value.ToString()));
                    }
                    writer.WriteLine(string.Join(",", values.ToArray()));
                }
            }
        }

        private static string CsvValue(string value)
        {
            // Example: ab,c is written as "ab,c", and say "hi" as "say ""hi"""; a value with none
            // of these characters is returned as is.
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
