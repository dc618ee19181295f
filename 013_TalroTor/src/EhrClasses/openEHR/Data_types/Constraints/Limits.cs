/*
 * Reads interval text into optional lower and upper bounds, each inclusive or exclusive, and tests
 * values against them; each Parse resets the presence and inclusion flags before filling them
 * again.
 */
using System;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Lower and upper limits of an ordered value, each present or open and included or not, read
	/// from the interval text of an archetype or template.
	/// </summary>
	internal class Limits<T> where T : IComparable<T>
	{
		internal bool HasLower;
		internal bool HasUpper;
		internal bool IncludesLower = true;
		internal bool IncludesUpper = true;
		internal T Lower;
		internal T Upper;

		internal void Parse(string a_range, Func<string, T> a_parse)
		{
			HasLower = HasUpper = false;
			IncludesLower = IncludesUpper = true;
			// Outer spaces and bars are dropped, so "|0..10|" reads as 0..10; empty text leaves
			// both ends open.
			string s = (a_range ?? "").Trim().Trim('|').Trim();
			if (s.Length == 0)
				return;
			// With "..", each side carries its own bound, e.g. ">2..<10" gives an exclusive lower
			// 2 and an exclusive upper 10.
			int dots = s.IndexOf("..", StringComparison.Ordinal);
			if (dots > -1)
			{
				SetLower(s.Substring(0, dots).Trim(), a_parse);
				SetUpper(s.Substring(dots + 2).Trim(), a_parse);
			}
			else if (s.StartsWith("<") )
				SetUpper(s, a_parse);
			else if (s.StartsWith(">"))
				SetLower(s, a_parse);
			else
			{
				// A bare value such as "5" sets both limits to 5, both included.
				SetLower(s, a_parse);
				SetUpper(s, a_parse);
			}
		}

		private void SetLower(string s, Func<string, T> a_parse)
		{
			if (s.StartsWith(">="))
				s = s.Substring(2);
			else if (s.StartsWith(">"))
			{
				IncludesLower = false;
				s = s.Substring(1);
			}
			s = s.Trim();
			HasLower = s.Length > 0 && s != "*";
			if (HasLower)
				Lower = a_parse(s);
		}

		private void SetUpper(string s, Func<string, T> a_parse)
		{
			if (s.StartsWith("<="))
				s = s.Substring(2);
			else if (s.StartsWith("<"))
			{
				IncludesUpper = false;
				s = s.Substring(1);
			}
			s = s.Trim();
			HasUpper = s.Length > 0 && s != "*";
			if (HasUpper)
				Upper = a_parse(s);
		}

		internal bool Contains(T a_value)
		{
			if (HasLower)
			{
				int c = a_value.CompareTo(Lower);
				// E.g. with >2..<10, the value 2 compares equal to Lower and fails, 9 passes and
				// 10 fails.
				if (c < 0 || (c == 0 && !IncludesLower))
					return false;
			}
			if (HasUpper)
			{
				int c = a_value.CompareTo(Upper);
				if (c > 0 || (c == 0 && !IncludesUpper))
					return false;
			}
			return true;
		}
	}
}
