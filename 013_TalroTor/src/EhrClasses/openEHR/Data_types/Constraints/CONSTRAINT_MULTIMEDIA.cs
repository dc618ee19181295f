using System.Collections.Generic;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on multimedia: the media types allowed, as terminology::code texts; none listed
	/// allows any.
	/// </summary>
	public class CONSTRAINT_MULTIMEDIA : CONSTRAINT
	{
		private readonly List<string> _mediaTypes = new List<string>();

		public CONSTRAINT_MULTIMEDIA() : base(ConstraintType.MULTIMEDIA)
		{
		}

		internal bool IsAllowed(string a_terminologyId, string a_code)
		{
			return _mediaTypes.Count == 0 || _mediaTypes.Contains(a_terminologyId + "::" + a_code);
		}
	}
}
