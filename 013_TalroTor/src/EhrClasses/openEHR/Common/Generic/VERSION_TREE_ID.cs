using System.Globalization;

namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>The version tree id of an object version: trunk version, then any branch numbers, e.g. 2 or 1.3.2.</summary>
	public class VERSION_TREE_ID
	{
		private readonly OBJECT_VERSION_ID _owner;

		internal VERSION_TREE_ID(OBJECT_VERSION_ID a_owner)
		{
			_owner = a_owner;
		}

		/// <summary>The trunk version; setting it changes the owning version id.</summary>
		public int TrunkVersion
		{
			get
			{
				string[] parts = _owner.Parts();
				return int.Parse(parts[2].Split('.')[0], CultureInfo.InvariantCulture);
			}
			set
			{
				string[] parts = _owner.Parts();
				DesignByContract.Check.Require(parts.Length == 3, "'" + _owner.Value + "' is not an object version id.");
				string[] tree = parts[2].Split('.');
				tree[0] = value.ToString(CultureInfo.InvariantCulture);
				parts[2] = string.Join(".", tree);
				_owner.Value = string.Join("::", parts);
			}
		}
	}
}
