using System.Text.RegularExpressions;
using DesignByContract;

namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>
	/// Archetype identifier: qualified_rm_entity "." domain_concept "." version_id, where
	/// qualified_rm_entity is rm_originator "-" rm_name "-" rm_entity and domain_concept is the
	/// concept name followed by any "-" specialisations, e.g. openEHR-EHR-OBSERVATION.blood_pressure.v1.
	/// </summary>
	public class ARCHETYPE_ID : OBJECT_ID
	{
		private static readonly Regex _syntax = new Regex(
			@"^(?<originator>[a-zA-Z][a-zA-Z0-9_]*)-(?<name>[a-zA-Z][a-zA-Z0-9_]*)-(?<entity>[a-zA-Z][a-zA-Z0-9_]*)" +
			@"\.(?<concept>[a-zA-Z][a-zA-Z0-9_]*(-[a-zA-Z][a-zA-Z0-9_]*)*)" +
			@"\.(?<version>v[0-9]+(\.[0-9]+)*)$");

		public ARCHETYPE_ID(string a_value) : base(a_value)
		{
			Check.Require(IsValid(a_value), "'" + a_value + "' is not a valid archetype id.");
		}

		public static bool IsValid(string a_value)
		{
			return a_value != null && _syntax.IsMatch(a_value);
		}

		private string Part(string a_name)
		{
			return _syntax.Match(Value).Groups[a_name].Value;
		}

		/// <summary>The reference model class the archetype constrains, e.g. OBSERVATION.</summary>
		public string RmEntity
		{
			get { return Part("entity"); }
		}

		/// <summary>The version part of the id, e.g. v1.</summary>
		public string VersionInfo
		{
			get { return Part("version"); }
		}
	}
}
