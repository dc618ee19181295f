using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.Terminology;

namespace EhrReaders
{
	/// <summary>
	/// The openEHR terminology as the configured terminology service gives it, for the rubrics of the
	/// openEHR codes an archetype constrains (composition category, event context setting).
	/// </summary>
	public partial class TerminologyAccess
	{
		private readonly ITerminologyAccess _openEhr;

		public TerminologyAccess()
		{
			_openEhr = TerminologyServiceFactory.Create(ConfigurationSourceFactory.Create()).Terminology("openehr");
		}

		public string RubricForCode(string a_code, string a_language)
		{
			return _openEhr.RubricForCode(a_code, a_language);
		}
	}
}
