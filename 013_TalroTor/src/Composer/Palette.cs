using EhrClasses.openEHR.Common.Generic;

namespace Composer
{
	/// <summary>
	/// The terms a composer offers for coded values: those of one terminology, in one language.
	/// </summary>
	public class Palette
	{
		private readonly string _language;
		private readonly TERMINOLOGY_ID _terminologyId;

		public Palette(string a_language, TERMINOLOGY_ID a_terminologyId)
		{
			_language = a_language;
			_terminologyId = a_terminologyId;
		}
	}
}
