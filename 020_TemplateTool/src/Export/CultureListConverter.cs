/*
 * Renders a list of CultureInfo as text for a property grid by joining the culture names inside
 * braces. For example, en-GB and de-DE become "{ en-GB, de-DE }", and an empty list becomes "{ }".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Globalization;

namespace TemplateTool.Export
{
	public class CultureListConverter : CollectionConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Only string output and a List<CultureInfo> value are accepted. Anything else throws.
			if (destinationType != typeof(string))
				throw new Exception("Expected destination type to be string");

			List<System.Globalization.CultureInfo> cultureInfos = value as List<System.Globalization.CultureInfo>;
			if (cultureInfos == null)
				throw new Exception("Expected value to convert to be a list of CultureInfo");

			if (cultureInfos.Count < 1)
				return "{ }";

			StringBuilder multipleCultures = new StringBuilder("{ " + cultureInfos[0].Name );

			for (int i = 1; i < cultureInfos.Count; i++)
			    multipleCultures.Append( ", " + cultureInfos[i].Name ) ;

			multipleCultures.Append( " }" );
			return multipleCultures.ToString();
		}
	}
}
