using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TalroTor.OpenEhrV1.Support.Assumed {
    /// <summary>
    /// The matching step of the precompiled regex runners of this part, whose generated matching
    /// code is missing: the owning regex's pattern is run by the interpreter, anchored at
    /// runtextpos, and every group's captures are recorded under the same group numbers.
    /// </summary>
    internal abstract class InterpretedRegexRunner : RegexRunner {

        private static readonly Dictionary<string, Regex> anchored = new Dictionary<string, Regex>();

        protected override void Go() {
            Regex regex;
            lock (anchored) {
                string pattern = runregex.ToString();
                if (!anchored.TryGetValue(pattern, out regex))
                    anchored[pattern] = regex = new Regex(@"\G(?:" + pattern + ")", runregex.Options);
            }
            string text = runtext;
            int offset = 0;
            if (runtextbeg != 0 || runtextend != runtext.Length) {
                text = runtext.Substring(runtextbeg, runtextend - runtextbeg);
                offset = runtextbeg;
            }
            Match match = regex.Match(text, runtextpos - offset);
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
