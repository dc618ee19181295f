/*
 * Copies a query's result table into a new table of the same name, whose columns keep their names
 * but all hold strings; each cell passes through Text, which picks its wording by the value's type
 * and turns null into DBNull.
 */
using System;
using System.Data;
using TalroTor.EhrGateApi;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TemplateTool.Query
{
    /// <summary>
    /// Turns a query's results into a table of text for the results window: a coded text as
    /// terminology::code::value, a text as its value, a locatable as its name.
    /// </summary>
    public class ResultSetAdapter
    {
        public DataTable GetDataTable(ResultsTable resultsTable)
        {
            DataTable table = new DataTable(resultsTable.TableName);
            foreach (DataColumn column in resultsTable.Columns)
                table.Columns.Add(column.ColumnName, typeof(string));
            foreach (DataRow row in resultsTable.Rows)
            {
                object[] items = new object[row.ItemArray.Length];
                for (int i = 0; i < items.Length; i++)
                    items[i] = Text(row[i]);
                table.Rows.Add(items);
            }
            return table;
        }

        private static object Text(object value)
        {
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            // Coded text is tested before plain text because in openEHR a coded text is a kind of
            // text, and the text branch would drop its terminology and code.
            DvCodedText codedText = value as DvCodedText;
            if (codedText != null)
                return codedText.DefiningCode.TerminologyId.Value + "::" + codedText.DefiningCode.CodeString + "::" + codedText.Value;
            DvText text = value as DvText;
            if (text != null)
                return text.Value;
            Locatable locatable = value as Locatable;
            // A locatable with no name falls through to its ToString.
            if (locatable != null && locatable.Name != null)
                return locatable.Name.Value;
            return value.ToString();
        }
    }
}
