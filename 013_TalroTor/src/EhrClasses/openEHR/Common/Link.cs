using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Common
{
	/// <summary>A link from an object to another in the EHR: its meaning, type and target.</summary>
	public class Link
	{
		private DV_TEXT _meaning = new DV_TEXT();
		private DV_TEXT _type = new DV_TEXT();
		private readonly DV_EHR_URI _target = new DV_EHR_URI();

		public DV_TEXT Meaning
		{
			get { return _meaning; }
			set { _meaning = value; }
		}

		public DV_TEXT Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public DV_EHR_URI Target
		{
			get { return _target; }
		}
	}
}
