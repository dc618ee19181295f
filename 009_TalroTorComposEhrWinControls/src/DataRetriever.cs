using TalroTor.ComposEhr.WinControls.OTSServer;
using System.Windows.Forms;
using System.Data;
using TalroTor.ComposEhr.WinControls;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Extends IDataPageRetriever and introduces RowCount data member
    /// </summary>
    public abstract class DataRetriever : IDataPageRetriever
    {
        /// <summary>
        /// -1 marks "not yet computed". A real count of -1 would therefore be recomputed on every
        /// read.
        /// </summary>
        private int _row_count = -1;
        public int RowCount
        {
            get
            {
                //If RowCount has not been computed,then compute it
                if (_row_count == -1)
                {
                    // Computed lazily on first read. A later set, for example from ProcessResult,
                    // replaces it.
                    _row_count = GetRowCount();
                }
                return _row_count;
            }
            set
            {
                _row_count = value;
            }
        }

        // Function to get row count as defined by the inheriting class
        public abstract int GetRowCount();
        // Function to supply pageOfData as defined by the inheriting class
        public abstract DataTable SupplyPageOfData(int firstRowNum, int numRows);

        // Function to supply all data as defined by the inheriting class
        public abstract DataTable SupplyAllData();

        // Property to define whether or not data are retrieved in pages
        public abstract bool MultiPaged { get; set; }




    }
}
