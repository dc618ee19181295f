using System.Collections.Generic;
using System.Globalization;
using EhrClasses.openEHR.Data_structures.Constraints;

namespace EhrClasses
{
	/// <summary>
	/// The objects held in one attribute of a structure, e.g. the items of a cluster, with the
	/// attribute's slots and cardinality. Objects added are placed under the owner at the attribute.
	/// </summary>
	public class EhrList<T> : List<T>, IEhrList where T : EHR_OBJECT
	{
		private readonly EHR_OBJECT _owner;
		private readonly string _attribute;
		private readonly List<iSlot> _slots = new List<iSlot>();
		private Occurrences _cardinality = new Occurrences("0..*");

		public EhrList(EHR_OBJECT a_owner, string a_attribute)
		{
			_owner = a_owner;
			_attribute = a_attribute;
		}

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

		/// <summary>Whether the list holds an object (or pattern) with the node or archetype id.</summary>
		public bool HasPrototype(string a_id)
		{
			return Exists(o => o.PathId == a_id);
		}

		public void AddItem(EHR_OBJECT a_item)
		{
			Place(a_item);
			Add((T)a_item);
		}

		/// <summary>
		/// Adds an object after the objects with the node id, or, for the id of a slot, before the
		/// object the slot's archetypes go before; otherwise at the end.
		/// </summary>
		public void AddItem(EHR_OBJECT a_item, string a_nodeId)
		{
			Place(a_item);
			int index = FindLastIndex(o => o.PathId == a_nodeId) + 1;
			if (index == 0)
			{
				iSlot slot = _slots.Find(s => s.NodeID == a_nodeId);
				index = slot == null || slot.InsertBefore == null ? -1 : FindIndex(o => o.PathId == slot.InsertBefore);
				if (index < 0)
					index = Count;
			}
			Insert(index, (T)a_item);
		}

		public void InsertItem(int a_index, EHR_OBJECT a_item)
		{
			Place(a_item);
			Insert(a_index, (T)a_item);
		}

		public void RemoveItem(EHR_OBJECT a_item)
		{
			Remove((T)a_item);
		}

		private void Place(EHR_OBJECT a_item)
		{
			a_item.Parent = _owner;
			a_item.PathPrefix = _attribute;
		}

		/// <summary>A copy of the list and its objects, held by another owner.</summary>
		internal EhrList<T> CopyFor(EHR_OBJECT a_owner)
		{
			EhrList<T> copy = new EhrList<T>(a_owner, _attribute);
			foreach (T item in this)
				copy.Add((T)item.Clone(a_owner, item.PathPrefix));
			copy._slots.AddRange(_slots);
			copy._cardinality = _cardinality;
			return copy;
		}
	}
}
