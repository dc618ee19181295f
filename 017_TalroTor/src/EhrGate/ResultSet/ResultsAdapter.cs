/*
 * Routes IResultsAdapter calls to the base class unchanged; because GetValue is not overridden,
 * each column value comes straight from its data value helper.
 */
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.EhrGateApi;

namespace TalroTor.EhrGate.ResultSet
{
    public class ResultsAdapter : ResultsAdapterBase, IResultsAdapter
    {
        public ResultsAdapter(IConfigurationSource configResource): base (configResource)
        {
        }

        #region IResultsAdapter Members

        /// <summary>
        /// Explicit implementations: callers reach these members only through an IResultsAdapter
        /// reference.
        /// </summary>
        TableExtractDef IResultsAdapter.GetTableExtractDefinition(string viewExpression)
        {
            return base.GetTableExtractDefinition(viewExpression);
        }

        void IResultsAdapter.Fill(IResultSet sourceResultsSet, ResultsTable tableToBePopulated)
        {
            Fill(sourceResultsSet, tableToBePopulated);
        }
        #endregion
    }
}
