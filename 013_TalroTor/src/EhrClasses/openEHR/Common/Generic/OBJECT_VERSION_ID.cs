using System;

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
}
