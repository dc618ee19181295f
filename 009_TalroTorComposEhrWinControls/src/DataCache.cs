/*
 * Serves cells and rows of a large result by row index while holding at most two fixed-size pages
 * in memory, fetching missing pages from an IDataPageRetriever. Each lookup goes through
 * IsRowCached. On a miss, RetrieveData asks the supplier for the page starting at the row's page
 * boundary and overwrites the slot that GetIndexToUnusedPage picks, and then the lookup runs
 * again. The constructor stores the shared page size before the first load, so it must come before
 * any page mapping. A supplier that is not multi-paged has its whole result held as one page
 * starting at row 0.
 */
using System.Data;

namespace TalroTor.ComposEhr.WinControls
{
    public class DataCache
    {
        #region DataCache Data Members
        /// <summary>
        /// In paged mode there are two slots, and slot 1 starts as a default DataPage whose indexes
        /// are both 0. Otherwise there is a single slot holding everything.
        /// </summary>
        private DataPage[] cachePages;
        private IDataPageRetriever dataSupply;
        /// <summary>
        /// Each constructor call sets this value, so every DataCache instance and all DataPage
        /// boundary mapping use the page size set most recently.
        /// </summary>
        private static int RowsPerPage;   //Needs to be static cos it is used in DataPage (nested class).

        /// <summary>
        /// A block of supplier rows tagged with the absolute row indexes it covers. Lookups
        /// subtract LowestIndex from a row index to find the position inside table.
        /// </summary>
        public struct DataPage
        {
            public DataTable table;
            private int lowestIndexValue;
            private int highestIndexValue;
           public DataPage(DataTable table, int rowIndex)
            {
                this.table = table;
                lowestIndexValue = rowIndex;
                // The upper index is inclusive. A 100-row table at 200 covers 200 to 299, and a
                // 40-row table at 200 covers 200 to 239. An empty table gives 199, so it matches
                // no row.
                highestIndexValue = rowIndex + table.Rows.Count - 1;
            }
            public int LowestIndex
            {
                get { return lowestIndexValue; }
            }
            public int HighestIndex
            {
                get { return highestIndexValue; }
            }

            public static int MapToLowerBoundary(int rowIndex)
            {
                // Integer division rounds down to the start of the page: with 100 rows per page,
                // row 237 maps to (237 / 100) * 100 = 200. RowsPerPage must already be set, and
                // nonzero, when this is called.
                return ((rowIndex / RowsPerPage) * RowsPerPage);
            }
            private static int MapToUpperBoundary(int rowIndex)
           {
               return MapToLowerBoundary(rowIndex) + RowsPerPage - 1;
           }
        }
        #endregion
        #region Public Interface

        /// <summary>
        /// The page size is stored before LoadFirstTwoPages runs because the initial fetch reads
        /// it.
        /// </summary>
        public DataCache(IDataPageRetriever dataSupplier, int RowsPerPage)
        {
            dataSupply = dataSupplier;
            DataCache.RowsPerPage = RowsPerPage;
            LoadFirstTwoPages();
        }
        /// <summary>
        /// On a hit, element is replaced with the cell text and true is returned. On a miss,
        /// element is left as passed in and false is returned.
        /// </summary>
        private bool IfPageCached_ThenSetElement(int rowIndex, int columnIndex, ref string element)
        {
            int pageNum;
            bool found = IsRowCached(rowIndex, out pageNum);
            if (found)
            {
                element = SetElement(rowIndex, columnIndex, element, pageNum);
            }
            return found;
        }
        /// <summary>
        /// Returns the element value (of type string) indicated by the rowIndex and the columnIndex
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns>the element value as string</returns>
        public string RetrieveElement(int rowIndex, int columnIndex)
        {
            string element = null;
            if (IfPageCached_ThenSetElement(rowIndex, columnIndex, ref element))
            {
                return element;
            }
            // On a miss, the row's page is loaded and RetrieveElement is called again, which then
            // hits if the supplied page reaches rowIndex. If it does not reach it, the lookup
            // misses again and another fetch follows. RetrieveRow follows the same pattern.
            return RetrieveData_CacheIt_ThenReturnElement(rowIndex, columnIndex);
        }

        /// <summary>
        /// Returns the row of type DataRow indicated by the rowIndex
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns>row indexed by the rowIndex as DataRow</returns>
        public DataRow RetrieveRow(int rowIndex)
        {
            DataRow row = null;
            if (IfPageCached_ThenSetRow(rowIndex, ref row))
            {
                return row;
            }
            return RetrieveData_CacheIt_ThenReturnRow(rowIndex);
        }
        #endregion

        #region DataCache Implementation
        private void LoadFirstTwoPages()
        {
            if (dataSupply.MultiPaged)
            {
                cachePages = new DataPage[2];
                // Only slot 0 is filled here, with the page starting at row 0.
                cachePages[0] = new DataPage(dataSupply.SupplyPageOfData(DataPage.MapToLowerBoundary(0), RowsPerPage), 0);
            }
            else
            {
                // A non-paged supplier returns everything at once, and it is stored as a single
                // page starting at index 0.
                cachePages = new DataPage[] { new DataPage(dataSupply.SupplyAllData(), 0) };
            }
        }
        private string RetrieveData_CacheIt_ThenReturnElement(int rowIndex, int columnIndex)
        {
            RetrieveData(rowIndex);
            return RetrieveElement(rowIndex, columnIndex);
        }

        private DataRow RetrieveData_CacheIt_ThenReturnRow(int rowIndex)
        {
            RetrieveData(rowIndex);
            return RetrieveRow(rowIndex);
        }

        private bool IfPageCached_ThenSetRow(int rowIndex, ref DataRow row)
        {
            int pageNum;
            bool found = IsRowCached(rowIndex, out pageNum);
            if (found)
            {
                // The offset within a page is rowIndex minus the page's lowest index. For example,
                // row 137 is row 37 of the page starting at 100.
                row = cachePages[pageNum].table.Rows[rowIndex - cachePages[pageNum].LowestIndex];
            }
            return found;
        }
        private bool IsRowCached(int rowIndex, out int pageNum)
        {
            // Page 0 is checked first, so a row covered by both pages resolves to page 0. A miss
            // reports page -1.
            if (IsRowCachedInPage(0, rowIndex))
            {
               pageNum = 0;
                return true;
            }
            if (IsRowCachedInPage(1, rowIndex))
            {
                pageNum = 1;
                return true;
            }
            pageNum = -1;
            return false;
        }
        private string SetElement(int rowIndex, int columnIndex, string element, int pageNum)
        {
            // The cell is converted with ToString, and the element value passed in is never read.
            element = cachePages[pageNum].table.Rows[rowIndex - cachePages[pageNum].LowestIndex][columnIndex].ToString();
            return element;
        }

        /// <summary>
        /// The page is keyed by its lower boundary, not by rowIndex, so the offset used when
        /// reading stays valid.
        /// </summary>
        private void RetrieveData(int rowIndex)
        {
            DataTable mostRecentTable = dataSupply.SupplyPageOfData(DataPage.MapToLowerBoundary(rowIndex), RowsPerPage);
            cachePages[GetIndexToUnusedPage(rowIndex)] = 
                new DataPage(mostRecentTable, DataPage.MapToLowerBoundary(rowIndex));
        }

        /// <summary>
        /// Chooses which slot to overwrite so that the page nearer the requested row is kept. When
        /// the row is past both pages, for example pages 0-99 and 100-199 with row 250, the
        /// distances are 151 and 51. Since 151 is not less than 51, slot 0 is replaced and 100-199
        /// stays.
        /// </summary>
        private int GetIndexToUnusedPage(int rowIndex)
        {
            if (rowIndex > cachePages[0].HighestIndex && rowIndex > cachePages[1].HighestIndex)
            {
                int direction1Distance = rowIndex - cachePages[0].HighestIndex;
                int direction2Distance = rowIndex - cachePages[1].HighestIndex;
                if (direction1Distance < direction2Distance)
                {
                    return 1;
                }
                return 0;
            }
            // Otherwise the lower boundaries are compared. Pages 200-299 and 300-399 with row 150
            // give 50 and 150, so slot 1 is replaced and 200-299 stays.
            int di1 = (cachePages[0].LowestIndex - rowIndex);
            int di2 = (cachePages[1].LowestIndex - rowIndex);
            if (di1 < di2)
            {
                return 1;
            }
            return 0;
        }
        private bool IsRowCachedInPage(int pageNumber, int rowIndex)
        {
            // Both bounds are inclusive.
            return (((cachePages[pageNumber].HighestIndex >= rowIndex)
                &&
                (cachePages[pageNumber].LowestIndex <= rowIndex)));
        }

        #endregion

    }
}
