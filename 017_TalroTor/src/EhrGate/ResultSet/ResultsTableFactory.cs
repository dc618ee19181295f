/*
 * Builds gateway result columns and tables by wrapping the bank-side column and result set
 * objects.
 */
using TalroTor.EhrGateApi;

namespace TalroTor.EhrGate.ResultSet
{
    public static class ResultsTableFactory
    {
        public static IResultColumn CreateColumn(TalroTor.EhrBank.IResultColumn column)
        {
            return new ResultDataColumn(column);
        }

        /// <summary>
        /// Both table methods build the same ResultsTable; this one returns it typed as IResultSet.
        /// </summary>
        public static IResultSet CreateResultSet(string name, TalroTor.EhrBank.IResultSet resultSet)
        {
            return new ResultsTable(name, resultSet);
        }

        public static ResultsTable CreateResultsTable(string name, TalroTor.EhrBank.IResultSet resultSet)
        {
            return new ResultsTable(name, resultSet);
        }
    }
}
