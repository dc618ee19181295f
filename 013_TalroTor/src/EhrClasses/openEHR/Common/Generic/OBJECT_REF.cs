namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Reference to an object in another service: its id, the namespace of the service and its type.</summary>
	public class OBJECT_REF
	{
		private OBJECT_ID _id = new HIER_OBJECT_ID("");
		private string _nameSpace;
		private string _type;

		public OBJECT_ID Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string NameSpace
		{
			get { return _nameSpace; }
			set { _nameSpace = value; }
		}

		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}
	}
}
