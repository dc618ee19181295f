using System.Collections.Generic;
using System.Text.RegularExpressions;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>
	/// A node of an archetyped structure: its archetype node id and meaning, name, occurrences,
	/// the attribute of its parent it stands in (PathPrefix) and its paths. Objects of prototype
	/// status are the archetype's patterns, from which the objects of a record are made.
	/// </summary>
	public abstract class EHR_OBJECT : Archetyped, iLocatable
	{
		public enum ObjectStatus
		{
			Existing,
			Normal,
			Cloned,
			Prototype,
			Deleted
		}

		/// <summary>How an object may be used: only as a pattern, or as an optional or mandatory part.</summary>
		public enum UseStatus
		{
			Prototype,
			Optional,
			Mandatory
		}

		private static readonly Regex _step = new Regex(
			@"^(?<attribute>[a-z_]+)(\[(?<id>[^\]\s,]+)(\s*(and|,)\s*name/value\s*=\s*'(?<name>[^']*)')?\])?$");

		private string _nodeID;
		private string _meaning;
		private DV_TEXT _name;
		private DV_TEXT _templateName;
		private Occurrences _occurrences = new Occurrences("1..1");
		private string _pathPrefix = "";
		private EHR_OBJECT _parent;
		private ObjectStatus _status = ObjectStatus.Existing;
		private UseStatus _use = UseStatus.Optional;
		private ARCHETYPE_ID _archetypeID;
		private UID_BASED_ID _uid;
		private List<Link> _links;
		private FEEDER_AUDIT _feederAudit;
		private ActivityState _activityMode;

		public string NodeID { get { return _nodeID; } set { _nodeID = value; } }
		public string Meaning { get { return _meaning; } set { _meaning = value; } }
		public DV_TEXT Name { get { return _name; } set { _name = value; } }
		public DV_TEXT TemplateName { get { return _templateName; } set { _templateName = value; } }
		public Occurrences Occurrences { get { return _occurrences; } set { _occurrences = value; } }
		public string PathPrefix { get { return _pathPrefix; } set { _pathPrefix = value; } }
		public ObjectStatus Status { get { return _status; } set { _status = value; } }
		public UseStatus Use { get { return _use; } set { _use = value; } }
		public UID_BASED_ID Uid { get { return _uid; } set { _uid = value; } }
		public List<Link> Links { get { return _links; } set { _links = value; } }
		public FEEDER_AUDIT FeederAudit { get { return _feederAudit; } set { _feederAudit = value; } }
		public ActivityState ActivityMode { get { return _activityMode; } set { _activityMode = value; } }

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

		/// <summary>The node id in paths: the archetype id for an archetype root, otherwise the node id.</summary>
		internal string PathId
		{
			get { return IsArchetyped ? _archetypeID.Value : _nodeID; }
		}

		/// <summary>Whether only one such object can stand in its place.</summary>
		public bool IsUnique()
		{
			return _occurrences.HasMaxVal && _occurrences.MaxVal <= 1;
		}

		/// <summary>This object's step of a path: attribute[node id], with its name when it is not unique.</summary>
		public string PathPart()
		{
			if (string.IsNullOrEmpty(PathId))
				return _pathPrefix;
			if (!IsUnique() && _name != null && !string.IsNullOrEmpty(_name.Text))
				return string.Format("{0}[{1} and name/value='{2}']", _pathPrefix, PathId, _name.Text);
			return string.Format("{0}[{1}]", _pathPrefix, PathId);
		}

		/// <summary>The path in the archetypes, by node ids only.</summary>
		public string ArchetypePath
		{
			get { return _parent == null ? "/" : (_parent.ArchetypePath + "/" + _pathPrefix + (string.IsNullOrEmpty(PathId) ? "" : "[" + PathId + "]")).Replace("//", "/"); }
		}

		/// <summary>The path that tells this object from its siblings.</summary>
		public string UniquePath
		{
			get { return _parent == null ? "/" : (_parent.UniquePath + "/" + PathPart()).Replace("//", "/"); }
		}

		/// <summary>The path of this object in the record it belongs to.</summary>
		public string Path
		{
			get { return UniquePath; }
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

		/// <summary>How many objects with the node (or archetype) id this one holds, patterns and deleted ones not counted.</summary>
		public int CountOfItems(string a_id)
		{
			int n = 0;
			foreach (EHR_OBJECT o in ContainedObjects())
			{
				if (o != null && o.PathId == a_id && o.Status != ObjectStatus.Prototype && o.Status != ObjectStatus.Deleted)
					n++;
			}
			return n;
		}

		/// <summary>The value of one of this object's attributes, by its reference model name.</summary>
		internal virtual object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "name": return _name;
				case "uid": return _uid;
				case "links": return _links;
				case "feeder_audit": return _feederAudit;
				default: return null;
			}
		}

		/// <summary>
		/// The object or value at a path below this object, e.g. /data[at0001]/events[at0002] or
		/// /content; a name predicate picks one of several objects with the node id. An object in
		/// use is found before a pattern at the same place. Null when nothing is there.
		/// </summary>
		public object ItemAtPath(string a_path)
		{
			object current = this;
			foreach (string step in Steps(a_path))
			{
				Match m = _step.Match(step);
				EHR_OBJECT obj = current as EHR_OBJECT;
				if (!m.Success || obj == null)
					return null;
				current = obj.AttributeValue(m.Groups["attribute"].Value);
				if (current == null || !m.Groups["id"].Success)
					continue;
				string name = m.Groups["name"].Success ? m.Groups["name"].Value : null;
				System.Collections.IEnumerable candidates = current as System.Collections.IEnumerable;
				current = Pick(candidates ?? new[] { current }, m.Groups["id"].Value, name);
			}
			return current;
		}

		public bool PathExists(string a_path)
		{
			return ItemAtPath(a_path) != null;
		}

		private static IEnumerable<string> Steps(string a_path)
		{
			foreach (string s in Regex.Split((a_path ?? "").Trim('/'), @"/(?![^\[]*\])"))
			{
				if (s.Length > 0)
					yield return s;
			}
		}

		private static EHR_OBJECT Pick(System.Collections.IEnumerable a_candidates, string a_id, string a_name)
		{
			EHR_OBJECT pattern = null;
			foreach (object o in a_candidates)
			{
				EHR_OBJECT e = o as EHR_OBJECT;
				if (e == null || e.PathId != a_id || e.Status == ObjectStatus.Deleted)
					continue;
				if (a_name != null && (e.Name == null || (e.Name.Text != a_name && !(e.Name is DV_CODED_TEXT && ((DV_CODED_TEXT)e.Name).DefiningCode + "" == a_name))))
					continue;
				if (e.Status != ObjectStatus.Prototype)
					return e;
				if (pattern == null)
					pattern = e;
			}
			return pattern;
		}

		/// <summary>A new object made from the pattern at a path below this one and put after its like.</summary>
		public EHR_OBJECT GetPrototypeAtPath(string a_path)
		{
			return GetPrototypeAtPath(a_path, "");
		}

		/// <summary>
		/// A new object made from the pattern at a path below this one, named (by text, or by
		/// code in terminology::code form) when a name is given, and put in the pattern's list
		/// after the objects with its node id, its parts still patterns; patterns holding it are put in use with it. A pattern
		/// standing as the single value of an attribute is itself put in use. Null when there is no pattern there.
		/// </summary>
		public EHR_OBJECT GetPrototypeAtPath(string a_path, string a_name)
		{
			EHR_OBJECT pattern = ItemAtPath(a_path) as EHR_OBJECT;
			if (pattern == null || pattern.Parent == null)
				return null;
			IEhrList list = pattern.Parent.AttributeValue(pattern.PathPrefix) as IEhrList;
			EHR_OBJECT copy = list == null ? pattern : pattern.Clone(pattern.Parent, pattern.PathPrefix);
			copy.Status = ObjectStatus.Normal;
			if (list != null)
				KeepPatterns(pattern, copy);
			for (EHR_OBJECT container = copy.Parent; container != null && container.Status == ObjectStatus.Prototype; container = container.Parent)
				container.Status = ObjectStatus.Normal;
			if (!string.IsNullOrEmpty(a_name))
			{
				if (copy.Name is DV_CODED_TEXT && DV_CODED_TEXT.ValidStringFormat(a_name))
					copy.Name.SetFromString(a_name);
				else
					copy.Name = DV_TEXT.ConvertText(copy.Name, a_name);
			}
			if (list != null)
				list.AddItem(copy, pattern.PathId);
			return copy;
		}

		/// <summary>What the copy holds stays a pattern where the pattern's part is one, so only what is given is in use.</summary>
		private static void KeepPatterns(EHR_OBJECT a_pattern, EHR_OBJECT a_copy)
		{
			EHR_OBJECT[] patterns = a_pattern.ContainedObjects(), copies = a_copy.ContainedObjects();
			for (int i = 0; i < patterns.Length && i < copies.Length; i++)
			{
				if (patterns[i] == null || copies[i] == null)
					continue;
				if (patterns[i].Status == ObjectStatus.Prototype)
					copies[i].Status = ObjectStatus.Prototype;
				KeepPatterns(patterns[i], copies[i]);
			}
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
			copy._links = _links == null ? null : new List<Link>(_links);
			copy.CopyContents();
			return copy;
		}

		/// <summary>Gives a copy its own copies of what it holds.</summary>
		protected virtual void CopyContents()
		{
		}

		protected T CopyChild<T>(T a_child) where T : EHR_OBJECT
		{
			return a_child == null ? null : (T)a_child.Clone(this, a_child.PathPrefix);
		}
	}
}
