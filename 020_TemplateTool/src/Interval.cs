using System;
using System.Globalization;

namespace TemplateTool
{
	/// <summary>
	/// A range of an ordered value: each limit present or open, included or not. Its text is
	/// the interval form the constraint classes read: "lower..upper", a limit left out as "*",
	/// an excluded limit marked "&gt;" or "&lt;".
	/// </summary>
	public class Interval<T> where T : IComparable<T>
	{
		public bool HasLower { get; set; }
		public bool HasUpper { get; set; }
		public bool IncludesLower { get; set; }
		public bool IncludesUpper { get; set; }
		public T Lower { get; set; }
		public T Upper { get; set; }

		public Interval()
		{
			IncludesLower = true;
			IncludesUpper = true;
		}

		/// <summary>
		/// True unless both limits are there and the lower is above the upper.
		/// </summary>
		public bool IsValid()
		{
			return !(HasLower && HasUpper && Lower.CompareTo(Upper) > 0);
		}

		public override string ToString()
		{
			string lower = HasLower ? (IncludesLower ? "" : ">") + Convert.ToString(Lower, CultureInfo.InvariantCulture) : "*";
			string upper = HasUpper ? (IncludesUpper ? "" : "<") + Convert.ToString(Upper, CultureInfo.InvariantCulture) : "*";
			return lower + ".." + upper;
		}
	}
}
