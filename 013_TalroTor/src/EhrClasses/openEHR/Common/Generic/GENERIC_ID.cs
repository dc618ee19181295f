namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Identifier of an identification scheme not otherwise modelled, e.g. a national id.</summary>
	public class GENERIC_ID : OBJECT_ID
	{
		private string _scheme;

		public GENERIC_ID(string a_scheme, string a_value) : base(a_value)
		{
			_scheme = a_scheme;
		}

		public string Scheme
		{
			get { return _scheme; }
			set { _scheme = value; }
		}
	}
}
