using System.Text.RegularExpressions;

namespace TalroTor.OpenEhrV1.Paths {
    internal partial class PredicatePatternRunner3 : RegexRunner {

        private static Regex anchored;

        /// <summary>
        /// Matches at runtextpos with the pattern of the owning regex, run by the interpreter
        /// anchored there, and records every group's captures under the same group numbers.
        /// </summary>
        protected override void Go() {
            if (anchored == null)
                anchored = new Regex(@"\G(?:" + runregex.ToString() + ")", runregex.Options);
            string text = runtext;
            int offset = 0;
            if (runtextbeg != 0 || runtextend != runtext.Length) {
                text = runtext.Substring(runtextbeg, runtextend - runtextbeg);
                offset = runtextbeg;
            }
            Match match = anchored.Match(text, runtextpos - offset);
            if (!match.Success)
                return;
            for (int group = 1; group < match.Groups.Count; group++)
                foreach (Capture capture in match.Groups[group].Captures)
                    Capture(group, capture.Index + offset, capture.Index + capture.Length + offset);
            Capture(0, match.Index + offset, match.Index + match.Length + offset);
            runtextpos = match.Index + match.Length + offset;
        }
    }
}
