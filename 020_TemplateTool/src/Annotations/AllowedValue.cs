/*
 * Holds one permitted annotation value string; ToString returns it for display.
 */
using System;
using System.Xml.Serialization;

namespace TemplateTool.Annotations
{
	[Serializable]
	public class AllowedValue
	{
		public string Value { get; set; }

		public override string ToString()
		{
			return Value;
		}
	}
}
