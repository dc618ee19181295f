using System.Data;
using System;
using TalroTor.EhrBank;
using DesignByContract;

namespace TalroTor.EhrGateApi
{
	/// <summary>
	/// Simple wrapper for a column in a result data set.
	/// </summary>	
	public class ResultDataColumn : DataColumn, IResultColumn
	{
		private string path;

		/// <summary>
		/// Constructs data column.
		/// </summary>
		/// <param name="name">Column name.</param>
		/// <param name="path">Column path.</param>
		/// <param name="type">Column type.</param>
		private ResultDataColumn(string name, string path, Type type) :
			base (name)
		{
			this.path = path;

			// A null type falls back to object, the same type the two-argument constructor uses.
			if (type != null)
				this.DataType = type;
			else
				DataType = typeof(object);

		}

		/// <summary>
		/// Constructs data column.
		/// </summary>
		/// <param name="name">Column name.</param>
		/// <param name="path">Column path.</param>
		internal ResultDataColumn(string name, string path) :
			base (name)
		{
			this.path = path;
			// Always object, so any value type can be stored in this column.
			this.DataType = typeof(object);
		}


		/// <summary>
		/// Name, path and type are copied from the EhrBank column when this column is constructed.
		/// </summary>
		internal ResultDataColumn(TalroTor.EhrBank.IResultColumn column) :
			this(column.Name, column.Path, column.DataType)
		{
		}

		#region Public interface

		/// <summary>
		/// Property that stores the RM path of the column. 
		/// </summary>
		public string Path
		{
			get
			{
				return this.path;
			}
		}

		#endregion

		#region IResultColumn interface
		/// <summary>
		/// Explicit interface members map Name to ColumnName and expose DataType unchanged.
		/// </summary>
		string IResultColumn.Name
		{
			get
			{
				return this.ColumnName;
			}
		}

		Type IResultColumn.DataType
		{
			get
			{
				return this.DataType;
			}
		}
		#endregion
	}
}
