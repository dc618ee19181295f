using System;
using System.Data;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Event data describing one term list row shown in the menu: which control raised it, the
    /// underlying DataRow and its row number, and whether that list is the current one.
    /// </summary>
    public class TermListStatus : EventArgs
    {
        int     _control_index;
        DataRow _data_row;
        int     _data_row_number;
        bool    _is_current_termlist; // true iff termlist is at END it's level with no selections
        bool    _children_shown;


        public bool IsCurrentTermList
        {
            get { return _is_current_termlist; }
            set { _is_current_termlist = value; }
        }

        public int DataRowNumber
        {
            get { return _data_row_number; }
            set { _data_row_number = value; }
        }

        public DataRow DataRow
        {
            get { return _data_row; }
            set { _data_row = value; }
        }

        public int ControlIndex
        {
            get { return _control_index;  }
            set { _control_index = value; }
        }

        public TermListStatus(int inControlIndex, DataRow inDataRow, int inDataRowNumber, bool isCurrent)
        {
            ControlIndex      = inControlIndex;
            DataRow           = inDataRow;
            DataRowNumber     = inDataRowNumber;
            IsCurrentTermList = isCurrent;
        }

        public bool ChildrenShown
        {
            get { return _children_shown; }
            set { _children_shown = value; }
        }


        // render box behaviour - no data in selected row yet
        //  ?have children?     ?children shown
        //  true             -> false:          '->' sign
        //                   -> true:           just display label - no following editor
        //  NB this is handled in EhrObjectRenderSection
        public bool HasChildren()
        {
            // Reads the "hasChildren" column of the row; a missing row or DBNull counts as having
            // no children.
            return GetBooleanAttribute(this, "hasChildren");
        }


        #region ROW attribute accesors

        // separate static versions here as may come in handy to call with null TermListStatus
        // or DataRow from Object Section
        internal static string GetStringAttribute(TermListStatus termListStatus, string AttributName)
        {
            // A null status or a status without a row yields null, while a DBNull column yields an
            // empty string, so callers can tell "no row" apart from "no value".
            if (termListStatus != null && termListStatus.DataRow != null)
            {
                // A missing column name throws from the DataRow indexer rather than returning a
                // default, and a non-string column value fails the cast.
                if (termListStatus.DataRow[AttributName] == System.DBNull.Value)
                    return "";
                else
                    return (string)termListStatus.DataRow[AttributName];
            }
            else
                return null;
        }


        /// <summary>
        /// Both a null status or row and a DBNull column yield false, so "no row" and "flag not
        /// set" look the same to callers.
        /// </summary>
        internal static bool GetBooleanAttribute(TermListStatus termListStatus, string AttributName)
        {
            if (termListStatus != null && termListStatus.DataRow != null)
            {
                if (termListStatus.DataRow[AttributName] == System.DBNull.Value)
                    return false;
                else
                    return (bool)termListStatus.DataRow[AttributName];
            }
            else
                return false;
        }

        #endregion ROW attribute accesors

    }
}
