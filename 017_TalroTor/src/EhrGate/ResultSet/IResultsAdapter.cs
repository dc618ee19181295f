/*
 * Derives table extract definitions from view expressions and fills results tables from sources.
 */
using TalroTor.EhrGateApi;

namespace TalroTor.EhrGate.ResultSet
{
	public interface IResultsAdapter
	{
		TableExtractDef GetTableExtractDefinition(string resultsViewExpression);
		void Fill(IResultSet source, ResultsTable tableToBePopulated);
	}
}
