using System.Collections;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on a parsable value: a list of values, to which the value is limited when
	/// LimitToList is set.
	/// </summary>
	public class CONSTRAINT_PARSABLE : CONSTRAINT
	{
		private ArrayList _list = new ArrayList();
		private bool _limitToList;

		public CONSTRAINT_PARSABLE() : base(ConstraintType.PARSABLE)
		{
		}

		public ArrayList List
		{
			get { return _list; }
		}

		public bool LimitToList
		{
			get { return _limitToList; }
			set { _limitToList = value; }
		}

		internal bool IsAllowed(string a_value)
		{
			return !_limitToList || _list.Contains(a_value);
		}

		internal override CONSTRAINT Copy()
		{
			CONSTRAINT_PARSABLE copy = (CONSTRAINT_PARSABLE)base.Copy();
			copy._list = new ArrayList(_list);
			return copy;
		}
	}
}
