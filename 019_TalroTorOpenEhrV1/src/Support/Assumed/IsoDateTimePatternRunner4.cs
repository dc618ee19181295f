using System.Text.RegularExpressions;

namespace TalroTor.OpenEhrV1.Support.Assumed {
    internal class IsoDateTimePatternRunner4 : InterpretedRegexRunner {
        /// <summary>
        /// Both alternatives start with ^, so a match can only begin at the start of the input.
        /// </summary>
        protected override bool FindFirstChar() {
            if (runtextpos > runtextbeg) {
                runtextpos = runtextend;
                return false;
            }
            return true;
        }

        protected override void InitTrackCount() {
            runtrackcount = 32;
        }
    }
}
