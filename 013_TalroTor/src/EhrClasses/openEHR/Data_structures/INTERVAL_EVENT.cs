using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>An event over an interval: its width and the mathematical function (e.g. mean) applied.</summary>
	public class INTERVAL_EVENT : EVENT
	{
		public DV_DURATION Width { get; set; }
		public DV_CODED_TEXT MathFunction { get; set; }
	}
}
