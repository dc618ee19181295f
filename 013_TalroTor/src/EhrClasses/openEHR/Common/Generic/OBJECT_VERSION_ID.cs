using System;
using System.Globalization;

namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>
	/// Identifier of one version of an object: object id, creating system id and version tree id,
	/// separated by "::", e.g. 8849182c-82ad-4088-a07f-48ead4180515::uk.nhs.ehr1::2.
	/// </summary>
	public class OBJECT_VERSION_ID : UID_BASED_ID
	{
		public OBJECT_VERSION_ID() : base(null)
		{
		}

		/// <summary>The first version of a new object created in a system.</summary>
		public OBJECT_VERSION_ID(string a_systemId) : base(Guid.NewGuid() + "::" + a_systemId + "::1")
		{
		}

		/// <summary>The version tree id, the part after the second "::".</summary>
		public VERSION_TREE_ID VersionTreeId
		{
			get { return new VERSION_TREE_ID(this); }
		}

		internal string[] Parts()
		{
			return (Value ?? "").Split(new[] { "::" }, StringSplitOptions.None);
		}
	}

	/// <summary>The version tree id of an object version: trunk version, then any branch numbers, e.g. 2 or 1.3.2.</summary>
	public class VERSION_TREE_ID
	{
		private readonly OBJECT_VERSION_ID _owner;

		internal VERSION_TREE_ID(OBJECT_VERSION_ID a_owner)
		{
			_owner = a_owner;
		}

		/// <summary>The trunk version; setting it changes the owning version id.</summary>
		public int TrunkVersion
		{
			get
			{
				string[] parts = _owner.Parts();
				return int.Parse(parts[2].Split('.')[0], CultureInfo.InvariantCulture);
			}
			set
			{
				string[] parts = _owner.Parts();
				DesignByContract.Check.Require(parts.Length == 3, "'" + _owner.Value + "' is not an object version id.");
				string[] tree = parts[2].Split('.');
				tree[0] = value.ToString(CultureInfo.InvariantCulture);
				parts[2] = string.Join(".", tree);
				_owner.Value = string.Join("::", parts);
			}
		}
	}
}
