/*
 * Matches ISO 8601 times of day, in basic form such as 123015 or extended form such as 12:30:15,
 * with an optional fraction and an optional Z or ±hh[mm] zone offset. The Regex subclass sets its
 * pattern and group tables itself and hands matching to a runner built by the factory.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace TalroTor.OpenEhrV1.Support.Assumed {

    /// <summary>
    /// Supplies the runner that carries out each match for IsoTimePattern.
    /// </summary>
    internal class IsoTimePatternFactory5 : RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {
            return new IsoTimePatternRunner5();
        }
    }
    
    public class IsoTimePattern : Regex {
        
        public IsoTimePattern() {
            // Both branches reuse the same group names, so hh, mm and zone groups read the same
            // whichever form matched; for example 1230+0530 gives hh 12, mm 30, tD +, zhh 05, zmm
            // 30.
            pattern = "(^(?<hh>([01][0-9])|(2[0-3]))((?<mm>[0-5][0-9])((?<ss>[0-5][0-9])(?<sss>[.,]\\d+)?)?)?(?<tZone>((?<utc>Z)|(?<gmt>(?<tD>[+\\-])(?<zhh>0\\d|1[0-3])(:?(?<zmm>00|30))?)))?$)"
      + "|(^(?<hh>([01][0-9])|(2[0-3]))(:(?<mm>[0-5][0-9])(:(?<ss>[0-5][0-9])(?<sss>[.,]\\d+)?)?)?(?<tZone>((?<utc>Z)|(?<gmt>(?<tD>[+\\-])(?<zhh>0\\d|1[0-3])(:?(?<zmm>00|30))?)))?$)";
            roptions = RegexOptions.Singleline | RegexOptions.CultureInvariant;
            factory = new IsoTimePatternFactory5();
            // Named groups take numbers 15 to 24 after unnamed groups 0 to 14; capslist and
            // capsize must agree with this map.
            capnames  = new Hashtable();
            capnames.Add("hh", 15);
            capnames.Add("utc", 20);
            capnames.Add("11", 11);
            capnames.Add("zmm", 24);
            capnames.Add("10", 10);
            capnames.Add("14", 14);
            capnames.Add("tD", 22);
            capnames.Add("tZone", 19);
            capnames.Add("zhh", 23);
            capnames.Add("sss", 18);
            capnames.Add("12", 12);
            capnames.Add("8", 8);
            capnames.Add("0", 0);
            capnames.Add("1", 1);
            capnames.Add("2", 2);
            capnames.Add("gmt", 21);
            capnames.Add("4", 4);
            capnames.Add("5", 5);
            capnames.Add("6", 6);
            capnames.Add("7", 7);
            capnames.Add("3", 3);
            capnames.Add("9", 9);
            capnames.Add("mm", 16);
            capnames.Add("13", 13);
            capnames.Add("ss", 17);
            capslist = new String [] {
                "0","1","2","3","4","5","6","7","8","9","10","11","12","13","14","hh","mm","ss","sss","tZone","utc","gmt","tD","zhh","zmm"};
            capsize      = 25;
            InitializeReferences();
        }
    }
}
