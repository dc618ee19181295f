/*
 * Parses and prints occurrence ranges of the form min..max, where a max of * leaves HasMaxVal
 * false.
 */
using System.Globalization;
using DesignByContract;

namespace EhrClasses.openEHR.Data_structures.Constraints
{
	/// <summary>How often an object may occur: min..max, with * for no upper limit, e.g. 0..*, 1..1.</summary>
	public class Occurrences
	{
		public int MinVal;
		public int MaxVal;
		public bool HasMaxVal;

		public Occurrences(string a_range)
		{
			SetFromString(a_range);
		}

		public void SetFromString(string a_range)
		{
			// E.g. "1..*" splits into "1" and "*", giving MinVal 1 and HasMaxVal false with MaxVal
			// left as it was; a non-numeric part makes int.Parse throw.
			string[] parts = a_range.Split(new[] { ".." }, System.StringSplitOptions.None);
			Check.Require(parts.Length == 2, "'" + a_range + "' is not of the form min..max.");
			MinVal = int.Parse(parts[0], CultureInfo.InvariantCulture);
			HasMaxVal = parts[1] != "*";
			if (HasMaxVal)
				MaxVal = int.Parse(parts[1], CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			// Prints the parsed form back, e.g. MinVal 0 and MaxVal 1 give "0..1".
			return MinVal.ToString(CultureInfo.InvariantCulture) + ".." + (HasMaxVal ? MaxVal.ToString(CultureInfo.InvariantCulture) : "*");
		}
	}
}
