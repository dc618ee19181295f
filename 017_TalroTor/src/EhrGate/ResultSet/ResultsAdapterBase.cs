using System;
using System.Data;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.EhrGateApi;

namespace TalroTor.EhrGate.ResultSet
{
	
    /// <summary>
	/// This is a helper class that is used to customize the results table returned to the client application. 
	/// It helps the client query for specific elements from the composition.
    /// </summary>
    public class ResultsAdapterBase
    {
        protected IConfigurationSource configResource;
        
        protected ResultsAdapterBase(IConfigurationSource configResource)
        {
            Check.Require(configResource != null, "configResource must not be null");
            this.configResource = configResource;
        }

        /// <summary>
        /// Creates a table element definition from the results view that is passed to it
        /// A table element definition determines the columns of the results table that is returned
        /// from the server. The table element definition is also used in the search query to 
        /// limit the columns posted back from the server
        /// </summary>
        /// <param name="viewExpression">A string representation of the results view to be submitted
        /// Ex: t.Path1;t.Path2;t.Path3... ... ;t.PathN (see documentation for detailed description)
        /// </param>
        /// <returns>
        /// A TableElementDef object that determines the columns of the results table that
        /// is returned from the server
        /// </returns>
        protected virtual TableExtractDef GetTableExtractDefinition(string viewExpression)
        {
            // Only null is rejected here. Whatever else is invalid in the expression is left to
            // the parser.
            Check.Require(viewExpression != null, "viewExpression must not be null or empty");

            // The parser is built from the configuration given to the constructor, so the same
            // view expression can give different columns under different configuration sources.
            ResultsViewParser viewParser = ResultsViewParser.GetResultsViewParser(configResource, viewExpression);
            return viewParser.GetTableExtractDef();
        }

        /// <summary>
        /// Fills in the DataTable that is sent to the client. The columns of the table determine which
        /// values are taken from the rows of the IResultSet returned by the server.
        /// </summary>
        /// <param name="sourceResultsSet">The IResultSet that is returned by the server which is of no use to client applications. 
        /// IResultSet only contains a collection of DataElements that have the an EHRPath property and Value property</param>
        /// <param name="tableToBePopulated">The table to be filled with the results</param>
        protected void Fill(IResultSet sourceResultsSet, ResultsTable tableToBePopulated)
        {
            // Both arguments are required. An empty result set is allowed and leaves the table
            // untouched.
            Check.Require(sourceResultsSet != null, "source must not be null");
            Check.Require(tableToBePopulated != null, "tableToBePopulated must not be null");

            // With no rows, load mode is never entered, so the table's existing rows and state are
            // not changed.
            if (sourceResultsSet.Rows.Length > 0)
            {
                // Load mode is used while rows are added, and the matching EndLoadData comes after
                // the last row.
                tableToBePopulated.BeginLoadData();

                // Iterate through the rows in the result set and update the output table.
                // The values retrieved depend on whether the column is a function on another column
                // or a simple value
                foreach (IResultRow resultRow in sourceResultsSet.Rows)
                {
                    // Every row must be a ResultDataRow. Any other IResultRow implementation makes
                    // this cast throw InvalidCastException.
                    ResultDataRow row = (ResultDataRow)resultRow;
                    DataRow newRow = tableToBePopulated.NewRow();
                    WrappedRow wrappedRow = new WrappedRow(row);

                    foreach (DataColumn col in tableToBePopulated.Columns)
                    {
                        // A column without a DataValueHelper under "Path" keeps its default value
                        // in every row.
                        DataValueHelper dataValueHelper = col.ExtendedProperties["Path"] as DataValueHelper;
                        if (dataValueHelper != null)
                        {
                            if (dataValueHelper.IsFunction() && dataValueHelper.FunctionOnColumn())
                            {
                                object retrievedValue = null;
                                string path = dataValueHelper.Path();
                                // A path naming an output column is read from the row being built.
                                // That column must come before this one in Columns, or its
                                // unfilled value is passed to the function.
                                if (tableToBePopulated.Columns.Contains(path))
                                    retrievedValue = newRow[path];
                                else
                                    retrievedValue = row[path];
                                object value = dataValueHelper.ProcessFunction(retrievedValue);

                                // DataRow cells hold DBNull.Value rather than null for missing
                                // values.
                                newRow[col] = DBNullMap(value);
                            }
                            else
                            {
                                newRow[col] = DBNullMap(GetValue(wrappedRow, dataValueHelper));
                            }
                        }
                    }

                    tableToBePopulated.Rows.Add(newRow);
                }

                tableToBePopulated.EndLoadData();
            }
        }

        /// <summary>
        /// Gets the value from given wrapped row.
        /// </summary>
        /// <param name="wrappedRow">The wrapped row.</param>
        /// <param name="dataValueHelper">The data value helper.</param>
        /// <returns>object</returns>
        protected virtual object GetValue(WrappedRow wrappedRow, DataValueHelper dataValueHelper)
        {
            // This is a per-cell hook. MultipracResultsAdapter overrides it, while Fill stays
            // shared.
            return dataValueHelper.GetValue(wrappedRow);
        }

        /// <summary>
        /// Maps null to DBNull.Value.
        /// </summary>
        /// <param name="inObject">In object.</param>
        /// <returns>The object, or DBNull.Value if it is null.</returns>
        private object DBNullMap(object inObject)
        {
            // Only null is replaced. DBNull.Value and every other value pass through unchanged.
            return (inObject != null) ? inObject : DBNull.Value;
        }
    }
}
