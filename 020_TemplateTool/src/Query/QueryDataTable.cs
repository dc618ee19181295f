/*
 * Runs a query through an EhrGate instance and copies the tuple results into a new DataTable. The
 * constructor is private, so callers go through ExecuteQuery. The constructor registers and
 * creates the query under its id when the gate lacks it, then sets each parameter. It then fetches
 * the result set through the facade and copies its columns and rows.
 */
using System.Collections.Generic;
using System.Data;
using TalroTor.EhrGate.Query;
using TalroTor.EhrGateApi;
using QueryParameter=TalroTor.EhrGate.Query.QueryParameter;

namespace TemplateTool.Query
{
    public class QueryDataTable : DataTable
    {
        #region Static Constructor
        public static Query.QueryDataTable ExecuteQuery( string queryStatement, 
            List<QueryParameter> parameters, string queryId, EhrGate ehrGateInstance)
        {
            return new Query.QueryDataTable(queryStatement, parameters, queryId, ehrGateInstance);
        }
        #endregion
        private QueryDataTable( string QueryStatement, List<QueryParameter> parameters, string queryId, EhrGate ehrGateInstance)
        {
            if (ehrGateInstance == null)
            {
                throw new System.ApplicationException("Not Logged into EhrGate.");
            }
            // A query already known under queryId is reused as it is, so a different statement
            // passed with the same id is not registered again. Only its parameters are reset.
            if (!ehrGateInstance.HasQuery(queryId))
            {
                ehrGateInstance.RegisterQuery(queryId, QueryStatement);
                ehrGateInstance.CreateQuery(queryId);
            }
            // A null parameter list throws here, since foreach over null raises
            // NullReferenceException. An empty list sets nothing.
            foreach (QueryParameter param in parameters)
            {
                ehrGateInstance.SetQueryParameter(queryId, param.Name, param.Value);
            }
            ResultsTable resultTable = FormDesigner.EhrGateFacade.RetrieveTupleResultSet(ehrGateInstance, queryId, QueryStatement);
            // When there are no rows, no columns are added either, so the caller gets a table with
            // no schema at all rather than one with named but empty columns.
            if(resultTable.Rows.Count > 0)
            {
                foreach (DataColumn column in resultTable.Columns)
                {
                    Columns.Add(column.ColumnName, column.DataType);
                }
                foreach (DataRow row in resultTable)
                {
                    // ItemArray holds the values in column order, which matches the columns added
                    // above one for one.
                    Rows.Add(row.ItemArray);
                }
            }
            
        }
    }
}
