using System;
using System.Globalization;
using System.IO;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.Terminology;

namespace EhrReaders
{
	/// <summary>
	/// The openEHR terminology read from the terminology file of a folder, for readers that are
	/// given the folder rather than the configuration.
	/// </summary>
	public partial class TerminologyAccess
	{
		private const string TerminologyFile = "terminology.xml";

		protected TerminologyAccess(ITerminologyAccess a_openEhr)
		{
			_openEhr = a_openEhr;
		}

		/// <summary>
		/// The openEHR terminology of the folder (relative to the program's folder unless rooted);
		/// rubrics are asked for in the language each call names.
		/// </summary>
		public static TerminologyAccess Create(string a_path, string a_language)
		{
			string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, a_path), TerminologyFile);
			return new Services.Terminology(new XmlTerminologyService(file).Terminology("openehr"));
		}

		public string RubricForCode(int a_code, string a_language)
		{
			return RubricForCode(a_code.ToString(CultureInfo.InvariantCulture), a_language);
		}
	}
}
