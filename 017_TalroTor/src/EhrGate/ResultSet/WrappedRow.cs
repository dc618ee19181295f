using DesignByContract;

using TalroTor.OpenEhrV1.Common.Archetyped;
using System.Collections.Generic;
using TalroTor.EhrGateApi;
using System.Collections;

namespace TalroTor.EhrGate.ResultSet
{
	/// <summary>
	/// Wraps one result row and records per row which entry paths exist, so paths known to be
	/// absent are not searched again.
	/// </summary>
	public class WrappedRow: IResultRow
	{
		#region MEMBER DATA
		private IResultRow innerRow;
        private Dictionary<string, object> existingEntryPaths = new Dictionary<string, object>();
        private Dictionary<string, object> nonExistingEntryPaths = new Dictionary<string, object>();
		#endregion
		
		public WrappedRow(IResultRow row)
		{
			Check.Require(row != null, "row must not be null.");
			innerRow = row;
		}
		
		#region IResultRow
		public object this[int index]
		{
			get { return innerRow[index]; }
		}
	
		public object this[string columnName]
		{
			get { return innerRow[columnName]; }
		}

		#endregion
		
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return innerRow.GetEnumerator();
		}

		#endregion
		
		#region Non-Existing Entry Path Cache
		/// <summary>
		/// If entry path doesn't exist in the current row (or complex object), this method will return true, which will significantely
		/// increase the performance of data extraction because adaptor has already known that current row doesn't have the entry paths.
		/// </summary>
		public bool SkipEntry(string identifier, string entryPath)
		{
			// The cache key is "identifier/entryPath", the same form used by CheckEntryExists.
			string identifierNodePath = string.Format("{0}/{1}", identifier, entryPath);
			return nonExistingEntryPaths.ContainsKey(identifierNodePath);
		}
		
		/// <summary>
		/// Chechs if the entry path is existing in the current row (or complex object), the result will cache in this class.
		/// </summary>
		public void CheckEntryExists(object identifier, string entryPath, Pathable pathableObject)
		{
			Check.Require(!string.IsNullOrEmpty(entryPath), "entryPath must not be null or empty.");
			Check.Require(pathableObject != null, "pathableObject must not be null.");
			string identifierNodePath = string.Format("{0}/{1}", identifier, entryPath);
			// A path already found to exist or to be absent returns early.
			if (existingEntryPaths.ContainsKey(identifierNodePath) || nonExistingEntryPaths.ContainsKey(identifierNodePath))
			{
				return;
			}
			else
			{
				if (pathableObject.PathExists(entryPath))
				{
					existingEntryPaths.Add(identifierNodePath, new object());
				}
				else
				{
					nonExistingEntryPaths.Add(identifierNodePath, new object());
				}
			}
		}
		#endregion
	}
	
	public enum Functions
	{
		ObjectId
	}
}
