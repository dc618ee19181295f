using System.Collections.Generic;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>
	/// A node of an archetyped structure: its archetype node id and meaning, name, occurrences,
	/// the attribute of its parent it stands in (PathPrefix) and its paths.
	/// </summary>
	public abstract class EHR_OBJECT : Archetyped
	{
		public enum ObjectStatus
		{
			Existing,
			Cloned,
			New
		}

		private string _nodeID;
		private string _meaning;
		private DV_TEXT _name;
		private DV_TEXT _templateName;
		private Occurrences _occurrences = new Occurrences("1..1");
		private string _pathPrefix = "";
		private EHR_OBJECT _parent;
		private ObjectStatus _status = ObjectStatus.Existing;
		private ARCHETYPE_ID _archetypeID;

		public string NodeID { get { return _nodeID; } set { _nodeID = value; } }
		public string Meaning { get { return _meaning; } set { _meaning = value; } }
		public DV_TEXT Name { get { return _name; } set { _name = value; } }
		public DV_TEXT TemplateName { get { return _templateName; } set { _templateName = value; } }
		public Occurrences Occurrences { get { return _occurrences; } set { _occurrences = value; } }
		public string PathPrefix { get { return _pathPrefix; } set { _pathPrefix = value; } }
		public ObjectStatus Status { get { return _status; } set { _status = value; } }

		public EHR_OBJECT Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>The id of the archetype this object is the root of; null inside an archetype.</summary>
		public ARCHETYPE_ID ArchetypeID
		{
			get { return _archetypeID; }
			set { _archetypeID = value; }
		}

		public bool IsArchetyped
		{
			get { return _archetypeID != null; }
		}

		/// <summary>Whether only one such object can stand in its place.</summary>
		public bool IsUnique()
		{
			return _occurrences.HasMaxVal && _occurrences.MaxVal <= 1;
		}

		/// <summary>This object's step of a path: attribute[node id], with its name when it is not unique.</summary>
		public string PathPart()
		{
			string id = IsArchetyped ? _archetypeID.Value : _nodeID;
			if (!IsUnique() && _name != null && !string.IsNullOrEmpty(_name.Text))
				return string.Format("{0}[{1} and name/value='{2}']", _pathPrefix, id, _name.Text);
			return string.Format("{0}[{1}]", _pathPrefix, id);
		}

		/// <summary>The path in the archetypes, by node ids only.</summary>
		public string ArchetypePath
		{
			get
			{
				if (_parent == null)
					return "/";
				string id = IsArchetyped ? _archetypeID.Value : _nodeID;
				return (_parent.ArchetypePath + "/" + _pathPrefix + "[" + id + "]").Replace("//", "/");
			}
		}

		/// <summary>The path that tells this object from its siblings.</summary>
		public string UniquePath
		{
			get { return _parent == null ? "/" : (_parent.UniquePath + "/" + PathPart()).Replace("//", "/"); }
		}

		/// <summary>The objects this one holds, in order.</summary>
		public virtual EHR_OBJECT[] ContainedObjects()
		{
			return new EHR_OBJECT[0];
		}

		public int NumberOfNodesWithId(string a_nodeId)
		{
			int n = 0;
			foreach (EHR_OBJECT o in ContainedObjects())
			{
				if (o != null && o.NodeID == a_nodeId)
					n++;
			}
			return n;
		}

		/// <summary>A copy of this object and all it holds, placed under a parent at an attribute.</summary>
		public EHR_OBJECT Clone(EHR_OBJECT a_parent, string a_pathPrefix)
		{
			EHR_OBJECT copy = (EHR_OBJECT)MemberwiseClone();
			copy._parent = a_parent;
			copy._pathPrefix = a_pathPrefix;
			copy._name = _name == null ? null : (DV_TEXT)_name.Clone();
			copy._occurrences = new Occurrences(_occurrences.ToString());
			copy._status = ObjectStatus.Cloned;
			copy.CopyContents();
			return copy;
		}

		/// <summary>Gives a copy its own copies of what it holds.</summary>
		protected virtual void CopyContents()
		{
		}

		protected static EhrList<T> CopyList<T>(EhrList<T> a_list, EHR_OBJECT a_parent) where T : EHR_OBJECT
		{
			EhrList<T> copy = new EhrList<T>();
			foreach (T item in a_list)
				copy.Add((T)item.Clone(a_parent, item.PathPrefix));
			return copy;
		}
	}
}
