using System.Collections.Generic;
using System.Globalization;
using EhrClasses.openEHR.Data_structures.Constraints;

namespace EhrClasses
{
	/// <summary>The objects held in one attribute of a structure, e.g. the items of a cluster.</summary>
	public class EhrList<T> : List<T>, IEhrList where T : EHR_OBJECT
	{
		private readonly List<iSlot> _slots = new List<iSlot>();
		private Occurrences _cardinality = new Occurrences("0..*");

		/// <summary>The slots of the attribute, where archetypes can be added.</summary>
		public List<iSlot> Slots
		{
			get { return _slots; }
		}

		/// <summary>How many objects the list may hold.</summary>
		public Occurrences Cardinality
		{
			get { return _cardinality; }
			set { _cardinality = value; }
		}

		/// <summary>Whether no other object of the list bears the name.</summary>
		public bool IsUniqueName(string a_name, EHR_OBJECT a_object)
		{
			return !Exists(o => o != a_object && o.Name != null && o.Name.Text == a_name);
		}

		/// <summary>The name followed by the first number that makes it unique, e.g. "Pulse 2".</summary>
		public string GetUniqueName(string a_name, EHR_OBJECT a_object)
		{
			int n = 2;
			string name = a_name;
			while (!IsUniqueName(name, a_object))
				name = a_name + " " + (n++).ToString(CultureInfo.InvariantCulture);
			return name;
		}

		public void RemoveItem(EHR_OBJECT a_object)
		{
			Remove((T)a_object);
		}
	}
}
