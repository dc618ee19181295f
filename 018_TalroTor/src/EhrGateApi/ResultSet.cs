using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TalroTor.EhrBank;

namespace TalroTor.EhrGateApi
{
    /// <summary>
    /// Strongly typed query resultset.
    /// </summary>
    /// <typeparam name="T">The type of resultset row</typeparam>
    internal class ResultSet<T> : BindingList<T>, IResultSet<T>
    {
    	/// <summary>
    	/// Name of the resultset.
    	/// </summary>
    	private string name;

    	/// <summary>
    	/// Total number of results in the resultset.
    	/// </summary>
    	private int totalResults;
    	
    	/// <summary>
    	/// List of rows.
    	/// </summary>
    	private List<ResultRow> rows;

    	/// <summary>
    	/// List of columns.
    	/// </summary>
    	private List<IResultColumn> columns = new List<IResultColumn>();

    	/// <summary>
    	/// Initializes a new instance of the <see cref="ResultSet&lt;T&gt;"/> class.
    	/// </summary>
    	/// <param name="name">The name.</param>
    	public ResultSet(string name)
    	{
    		this.name = name;
    	}

    	/// <summary>
    	/// Initializes a new instance of the <see cref="ResultSet&lt;T&gt;"/> class.
    	/// </summary>
    	/// <param name="name">The name.</param>
    	/// <param name="list">The list of T objects.</param>
    	protected ResultSet(string name, IList<T> list) : base(list)
    	{
    		// BindingList wraps the supplied list rather than copying it, so changes made through
    		// either one show in both.
    		this.name = name;
    	}

    	/// <summary>
    	/// Initializes a new instance of the <see cref="ResultSet&lt;T&gt;"/> class.
    	/// </summary>
    	/// <param name="name">The name.</param>
    	/// <param name="resultSet">The result set.</param>
    	protected ResultSet(string name, TalroTor.EhrBank.IResultSet resultSet) : this(name)
    	{
    		// Only the total and the column metadata are taken from the server result. The rows of
    		// this list start empty and are added by the caller.
    		totalResults = resultSet.TotalResults;
            // When the server gives null Columns, the column list stays empty.
            if (resultSet.Columns != null)
            {
                foreach (TalroTor.EhrBank.IResultColumn col in resultSet.Columns)
                {
                    columns.Add(TalroTor.EhrGate.ResultSet.ResultsTableFactory.CreateColumn(col));
                }
            }
    	}

        #region IResultSet Member

    	/// <summary>
    	/// Gets the results set name.
    	/// </summary>
    	/// <value>The name.</value>
    	public string Name
        {
            get { return name; }
        }

    	/// <summary>
    	/// Gets the total number of results found for the query (this may included
    	/// results that were not stored).
    	/// </summary>
    	/// <value>Total Results</value>
    	public int TotalResults
        {
            // This count may be larger than Count, because it also includes results that were not
            // retrieved.
            get { return totalResults; }
        }

    	/// <summary>
    	/// Gets the columns.
    	/// </summary>
    	/// <value>The columns.</value>
    	public IResultColumn[] Columns
        {
            // Each call returns a new array, so callers cannot change the internal column list.
            get { return columns.ToArray(); }
        }

        #endregion

        #region IResultSet<T> Member
        
        /// <summary>
        /// Gets the strongly typed results set rows.
        /// </summary>
        /// <value>An array of the rows list of result.</value>
        IResultRow[] IResultSet.Rows
        {
        	get
			{
				// The rows are built once and then cached. Items added or removed after the first
				// call are not seen by later calls.
				if (rows == null)
                {
                    rows = new List<ResultRow>(this.Count);
                    foreach (T item in this)
                    {
                        // Each item becomes a row with a single value.
                        rows.Add(new ResultRow(item));
                    }
                }
            	return rows.ToArray();
			}
        }

        /// <summary>
        /// Gets the <see cref="IResultRow"/> at the specified index.
        /// </summary>
        IResultRow IResultSet.this[int index]
        {
            // Every index access copies the full row array. Only the first access walks the list.
            get { return ((IResultSet)this).Rows[index]; }
        }
        
        #endregion

        #region IBindingResultSet Member

    	/// <summary>
    	/// Returns the IList this object is bound to.
    	/// </summary>
    	public IList GetList()
    	{
    		// For data binding this object is its own list.
    		return this;
    	}

    	/// <summary>
    	/// Gets a value indicating whether the collection is a collection of <see cref="T:System.Collections.IList"/> objects.
    	/// </summary>
    	/// <returns>true if the collection is a collection of <see cref="T:System.Collections.IList"/> objects; otherwise, false.</returns>
    	bool IListSource.ContainsListCollection
    	{
    		// False because the list holds rows, not nested lists.
    		get { return false; }
    	}
        #endregion

    }

    /// <summary>
    /// A row that always holds exactly one value, the item it was created from.
    /// </summary>
    internal class ResultRow : IResultRow
    {
		/// <summary>
		/// List of T objects
		/// </summary>
		private List<object> items;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultRow"/> class.
		/// </summary>
		/// <param name="rowItem">The row item.</param>
		internal ResultRow(object rowItem)
		{
			items = new List<object>(1);
			items.Add(rowItem);
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public object[] Items
        {
            get { return items.ToArray(); }
        }

		/// <summary>
		/// Gets the <see cref="System.Object"/> at the specified index.
		/// </summary>
		public object this[int index]
        {
            // Only index 0 exists. Any other index throws ArgumentOutOfRangeException.
            get { return items[index]; }
        }

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified column name.
		/// </summary>
        public object this[string columnName]
        {
            // Looking up by column name is not supported and always throws.
            get { throw new NotSupportedException(); }
        }

		/// <summary>
		/// Returns an enumerator that iterates through the results set rows.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
