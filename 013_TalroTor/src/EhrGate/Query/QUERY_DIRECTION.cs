/*
 * Direction in which a query runs: backward or forward.
 */
namespace TalroTor.EhrGate.Query
{
	public enum QUERY_DIRECTION
	{
		BACKWARD, FORWARD
	}
}
