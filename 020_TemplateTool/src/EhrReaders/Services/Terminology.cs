using TalroTor.OpenEhrV1.Support.Terminology;

namespace EhrReaders.Services
{
	/// <summary>The openEHR terminology as a terminology file holds it.</summary>
	public class Terminology : TerminologyAccess
	{
		public Terminology(ITerminologyAccess a_openEhr) : base(a_openEhr)
		{
		}
	}
}
