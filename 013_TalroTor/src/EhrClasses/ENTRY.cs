using System.Collections.Generic;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>
	/// A clinical statement of a composition: its language and character set, subject, provider,
	/// other participations and the workflow it belongs to. The subject is the record's own
	/// (PARTY_SELF) unless set.
	/// </summary>
	public abstract class ENTRY : CONTENT_ITEM
	{
		public CODE_PHRASE Language { get; set; }
		public CODE_PHRASE Encoding { get; set; }
		public PARTY_PROXY Subject { get; set; } = new PARTY_SELF();
		public PARTY_PROXY Provider { get; set; }
		public List<PARTICIPATION> OtherParticipations { get; set; }
		public OBJECT_REF WorkflowID { get; set; }

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "language": return Language;
				case "encoding": return Encoding;
				case "subject": return Subject;
				case "provider": return Provider;
				case "other_participations": return OtherParticipations;
				case "workflow_id": return WorkflowID;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			if (OtherParticipations != null)
				OtherParticipations = new List<PARTICIPATION>(OtherParticipations);
		}
	}
}
