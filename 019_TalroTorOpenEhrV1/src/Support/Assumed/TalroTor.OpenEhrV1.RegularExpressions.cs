/*
 * A Regex subclass that matches ISO 8601 style date-times, either in a compact form or in an
 * extended form with separators, and exposes their parts as named groups. The constructor fills
 * the protected fields inherited from Regex, and the actual matching is left to the runner that
 * the factory creates.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace TalroTor.OpenEhrV1.Support.Assumed {
	#region Lazy instantiation of specifically coded regex matchers
	/// <summary>
	/// Regex calls CreateInstance whenever it needs a runner for a match, and each call returns a
	/// new IsoDateTimePatternRunner4.
	/// </summary>
	internal class IsoDateTimePatternFactory4 : RegexRunnerFactory {
		protected override RegexRunner CreateInstance() {
			return new IsoDateTimePatternRunner4();
		}
	}

	#endregion

	public class IsoDateTimePattern : Regex {
		public IsoDateTimePattern() {
			// There are two anchored alternatives: a compact one without separators, and one with
			// '-' between date parts and ':' between time parts. Both reuse the same group names,
			// so callers read yyyy, mm, hh and the rest whichever form matched. The zone is Z, or
			// a sign with hours 00–13 and optional minutes 00 or 30.
			pattern = "(^(?<yyyy>\\d{4})((?<mm>0[1-9]|1[0-2])((?<dd>0[1-9]|[12]\\d|3" +
    "[01])(T(?<hh>([01]\\d)|(2[0-3]))((?<min>[0-5]\\d)((?<ss>[0-5]\\d)(?<sss>[.,]" +
    "\\d+)?)?)?)?)?)?(?<tZone>((?<utc>Z)|(?<gmt>(?<tD>[+\\-])(?<zhh>0\\d|1[0-3])" +
    "(?<zmm>00|30)?)))?$)|(^(?<yyyy>\\d{4})(-(?<mm>0[1-9]|1[0-2])(-(?<dd>0[1-9]|" +
    "[12]\\d|3[01])(T(?<hh>([01]\\d)|(2[0-3]))(:(?<min>[0-5]\\d)(:((?<ss>[0-5]\\d" +
    ")(?<sss>[.,]\\d+)?))?)?)?)?)?(?<tZone>((?<utc>Z)|(?<gmt>(?<tD>[+\\-])(?<zhh>" +
    "0\\d|1[0-3])(:(?<zmm>00|30))?)))?$)"
    ;
			roptions = RegexOptions.Singleline
					| RegexOptions.CultureInvariant
					;

			factory = new IsoDateTimePatternFactory4();

			// Unnamed groups keep the numbers 0–20, where 0 is the whole match, and named groups
			// take 21–33.
			capnames = new Hashtable();
			capnames.Add("2", 2);
			capnames.Add("3", 3);
			capnames.Add("4", 4);
			capnames.Add("5", 5);
			capnames.Add("6", 6);
			capnames.Add("7", 7);
			capnames.Add("zmm", 33);
			capnames.Add("17", 17);
			capnames.Add("15", 15);
			capnames.Add("13", 13);
			capnames.Add("min", 25);
			capnames.Add("11", 11);
			capnames.Add("tD", 31);
			capnames.Add("19", 19);
			capnames.Add("utc", 29);
			capnames.Add("yyyy", 21);
			capnames.Add("mm", 22);
			capnames.Add("ss", 26);
			capnames.Add("tZone", 28);
			capnames.Add("gmt", 30);
			capnames.Add("sss", 27);
			capnames.Add("zhh", 32);
			capnames.Add("16", 16);
			capnames.Add("14", 14);
			capnames.Add("12", 12);
			capnames.Add("10", 10);
			capnames.Add("20", 20);
			capnames.Add("hh", 24);
			capnames.Add("18", 18);
			capnames.Add("8", 8);
			capnames.Add("9", 9);
			capnames.Add("dd", 23);
			capnames.Add("0", 0);
			capnames.Add("1", 1);

			// Indexed by group number, so each position must agree with capnames.
			capslist = new String[] {
    "0",
    "1",
    "2",
    "3",
    "4",
    "5",
    "6",
    "7",
    "8",
    "9",
    "10",
    "11",
    "12",
    "13",
    "14",
    "15",
    "16",
    "17",
    "18",
    "19",
    "20",
    "yyyy",
    "mm",
    "dd",
    "hh",
    "min",
    "ss",
    "sss",
    "tZone",
    "utc",
    "gmt",
    "tD",
    "zhh",
    "zmm"
};
      // Groups are numbered 0 through 33.
      capsize = 34;

			// Called last, after every field above is set.
			InitializeReferences();
		}
	}
}
