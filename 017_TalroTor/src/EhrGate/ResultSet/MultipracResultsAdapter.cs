using System.Data;
using DesignByContract;
using TalroTor.EhrGateApi;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrGate.ResultSet
{
    /// <summary>
    /// MultipracResultsAdapter maps the rows of a result set into a table of values
    /// that is returned as a DataTable instance to the client application.
    /// </summary>
    public class MultipracResultsAdapter : ResultsAdapterBase, IResultsAdapter
    {

        #region IResultsAdapter Members

        /// <summary>
        /// Explicit interface implementation. Callers through IResultsAdapter get the base parser
        /// wrapped in MultipracResultsViewParser, not the base method.
        /// </summary>
        TableExtractDef IResultsAdapter.GetTableExtractDefinition(string viewExpression)
        {
            Check.Require(viewExpression != null, "viewExpression must not be null or empty");
            MultipracResultsViewParser viewParser = new MultipracResultsViewParser(ResultsViewParser.GetResultsViewParser(this.configResource, viewExpression));
            return viewParser.GetTableExtractDef();
        }

        /// <summary>
        /// Fill is not virtual. The only difference from ResultsAdapter is the GetValue override.
        /// </summary>
        void IResultsAdapter.Fill(IResultSet sourceResultsSet, ResultsTable tableToBePopulated)
        {
            Fill(sourceResultsSet, tableToBePopulated);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipracResultsAdapter"/> class.
        /// </summary>
        /// <param name="configResource">The config resource.</param>
        public MultipracResultsAdapter(IConfigurationSource configResource)
            : base(configResource)
        {
        }

        /// <summary>
        /// Gets the value from given wrapped row.
        /// </summary>
        /// <param name="wrappedRow">The wrapped row.</param>
        /// <param name="dataValueHelper">The data value helper.</param>
        /// <returns>object</returns>
        protected override object GetValue(WrappedRow wrappedRow, DataValueHelper dataValueHelper)
        {
            // A new wrapper is created for every cell filled, so it carries no state between cells
            // or rows.
            MultipracDataValueHelper multipracDataValueHelper = new MultipracDataValueHelper(dataValueHelper);
            return multipracDataValueHelper.GetValue(wrappedRow);
        }
    }
}
