namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>A party as the record knows it, with an optional reference to it in a demographic service.</summary>
	public class PARTY_PROXY
	{
		private PARTY_REF _externalRef;

		public PARTY_REF ExternalRef
		{
			get { return _externalRef; }
			set { _externalRef = value; }
		}
	}
}
