/*
 * A named query result with its columns, its rows and a total result count.
 */
namespace TalroTor.EhrBank
{
    public interface IResultSet
    {
        string Name { get; }
        int TotalResults { get; }
        IResultColumn[] Columns { get; }
        IResultRow[] Rows { get; }
    }
}
