using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>
	/// An event over an interval ending at its time: its width, the mathematical function (e.g.
	/// mean) applied and the number of samples.
	/// </summary>
	public class INTERVAL_EVENT : EVENT
	{
		public DV_DURATION Width { get; set; }
		public DV_CODED_TEXT MathFunction { get; set; }
		public int SampleCount { get; set; }

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "width": return Width;
				case "math_function": return MathFunction;
				default: return base.AttributeValue(a_attribute);
			}
		}
	}
}
