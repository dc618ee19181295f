using System.Data;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Supplies the rows a DataCache holds: one page at a time, or all at once when the source
    /// is not paged.
    /// </summary>
    public interface IDataPageRetriever
    {
        DataTable SupplyPageOfData(int firstRowNum, int numRows);

        DataTable SupplyAllData();

        bool MultiPaged { get; }
    }
}
