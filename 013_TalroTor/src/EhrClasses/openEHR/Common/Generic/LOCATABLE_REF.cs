namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Reference to a locatable object: the version id of its top-level object and its path there.</summary>
	public class LOCATABLE_REF : OBJECT_REF
	{
		private string _path;

		public new UID_BASED_ID Id
		{
			get { return base.Id as UID_BASED_ID; }
			set { base.Id = value; }
		}

		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}
	}
}
