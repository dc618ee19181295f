/*
 * Checks a version tree id against a pattern on construction and keeps the whole string and its
 * trunk number. Equality and hashing use the whole string.
 */
using System.Text.RegularExpressions;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Version number in a version tree: "trunk_version" or
    /// "trunk_version.branch_number.branch_version", each a number from 1 up.
    /// </summary>
    public class VersionTreeId
    {
        /// <summary>
        /// Each number must begin with a digit from 1 to 9, so "0" and "01" fail. "3" and "3.1.2"
        /// both have trunk 3, and "3.1" fails because a branch needs both numbers.
        /// </summary>
        private static readonly Regex pattern = new Regex(@"^(?<trunk>[1-9]\d*)(\.[1-9]\d*\.[1-9]\d*)?$");

        private readonly string value;
        private readonly string trunkVersion;

        public VersionTreeId(string value)
        {
            Check.Require(value != null, "version tree id value must not be null");
            Match match = pattern.Match(value);
            Check.Require(match.Success, "invalid version tree id: " + value);
            this.value = value;
            // The named group holds only the leading number, whatever branch part follows it.
            this.trunkVersion = match.Groups["trunk"].Value;
        }

        public string Value
        {
            get { return this.value; }
        }

        public string TrunkVersion
        {
            get { return this.trunkVersion; }
        }

        public override bool Equals(object obj)
        {
            VersionTreeId other = obj as VersionTreeId;
            return other != null && other.value == this.value;
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
