using System;
using System.ComponentModel;

namespace TemplateTool.Internationalisation
{
	/// <summary>
	/// A localised display name attribute: the name given is a key of InternationalisationText,
	/// shown as its text; a name that is no key is shown as it is.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class TTDisplayNameAttribute : DisplayNameAttribute
	{
		public TTDisplayNameAttribute(string name)
			: base(name)
		{
		}

		public override string DisplayName
		{
			get
			{
				string localizedValue = FindResource.GetString(DisplayNameValue);
				return string.IsNullOrEmpty(localizedValue) ? DisplayNameValue : localizedValue;
			}
		}
	}
}
