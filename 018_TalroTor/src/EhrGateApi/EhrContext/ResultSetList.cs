using System.Windows.Forms;
using System.ComponentModel;
using DesignByContract;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// This class defines a collection of query results sets returned
    /// from OpenEHR Gate.
    /// </summary>
    public class ResultSetList : BindingListView<IResultSet>
	{
		/// <summary>
		/// Used in finding a resultset by its name.
		/// </summary>
		private PropertyDescriptor namePropertyDescriptor;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ResultSetList"/> class.
		/// </summary>
		public ResultSetList()
		{
			// The descriptors come from the list's item type. The second argument of Find makes
			// the "Name" lookup ignore case.
			PropertyDescriptorCollection pdc = ListBindingHelper.GetListItemProperties(this);
			this.namePropertyDescriptor = pdc.Find("Name", true);
		}

		/// <summary>
		/// Locates a resultset in the <see cref="ResultSetList"/>.
		/// </summary>
		/// <param name="name">The name of the result set to locate. The search is not case-sensitive.</param>
		/// <returns>The zero-based index of the item found, if the value parameter is found; otherwise, -1.</returns>
		public int Find(string name)
		{
			// Contains, Remove and the name indexer all go through Find, so they also reject a
			// null or empty name.
			Check.Require(!string.IsNullOrEmpty(name), "name must not be null or empty");
			
			// A return of -1 means no result set has that name, as the callers below assume.
			return FindCore(namePropertyDescriptor, name);
		}

		/// <summary>
		/// Determines whether the collection contains a resultset by its name.
		/// </summary>
		/// <param name="name">The name to search for.</param>
		/// <returns>
		/// True if found; otherwise, false.
		/// </returns>
		public bool Contains(string name)
		{
			int index = Find(name);
			return index >= 0;
		}
		
		/// <summary>
		/// Removes the resultset.
		/// </summary>
		/// <param name="name">The name.</param>
		public void Remove(string name)
		{
			// Removing a name that is not present does nothing.
			int index = Find(name);
			if (index >= 0)
				RemoveItem(index);
		}

		/// <summary>
		/// Gets <see cref="IResultSet"/> at the specified name.
		/// </summary>
		public IResultSet this[string name]
		{
			get 
			{
				int index = Find(name);
				
				// An unknown name gives null rather than an exception.
				if (index < 0)
					return null;
					
				return this[index]; 
			}
		}
	}
}
