using System.Collections.Generic;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint allowing a choice of data values, each given as a prototype value carrying its
	/// own constraint. A chosen value is a copy of its prototype.
	/// </summary>
	public class CONSTRAINT_MULTIPLE : CONSTRAINT
	{
		private readonly List<DATA_VALUE> _allowed = new List<DATA_VALUE>();

		public CONSTRAINT_MULTIPLE() : base(ConstraintType.MULTIPLE)
		{
		}

		/// <summary>Admits one more type of value, the given value being its pattern.</summary>
		public void Add(DATA_VALUE a_prototype)
		{
			_allowed.Add(a_prototype);
		}

		public DATA_VALUE[] AllowedDataValues()
		{
			return _allowed.ToArray();
		}

		/// <summary>The kinds of the allowed values, in the order of AllowedDataValues.</summary>
		public ConstraintType[] AllowedTypes()
		{
			return _allowed.ConvertAll(dv => dv.DataConstraint.DataConstraintType).ToArray();
		}

		public bool IsAllowedType(ConstraintType a_type)
		{
			return Find(dv => dv.DataConstraint.DataConstraintType == a_type) != null;
		}

		public DATA_VALUE GetDataValueOfType(ConstraintType a_type)
		{
			return Copy(Find(dv => dv.DataConstraint.DataConstraintType == a_type));
		}

		public bool IsAllowedInterval(ConstraintType a_boundType)
		{
			return FindInterval(a_boundType, b => true) != null;
		}

		public DATA_VALUE GetIntervalDataValueOfType(ConstraintType a_boundType)
		{
			return Copy(FindInterval(a_boundType, b => true));
		}

		public DATA_VALUE GetQuantityDataValueOfUnits(string a_units)
		{
			return Copy(Find(dv => dv is DV_QUANTITY && AllowsUnits(dv.DataConstraint, a_units)));
		}

		public DATA_VALUE GetQuantityInterval(string a_units)
		{
			return Copy(FindInterval(ConstraintType.QUANTITY, b => AllowsUnits(b, a_units)));
		}

		public DATA_VALUE GetDateTimeOfType(CONSTRAINT_DATE_TIME.DATE_TIME_Type a_kind)
		{
			return Copy(Find(dv => dv.DataConstraint is CONSTRAINT_DATE_TIME && ((CONSTRAINT_DATE_TIME)dv.DataConstraint).Kind == a_kind));
		}

		public DATA_VALUE GetDateTimeInterval(CONSTRAINT_DATE_TIME.DATE_TIME_Type a_kind)
		{
			return Copy(Find(dv =>
			{
				CONSTRAINT_INTERVAL ci = dv.DataConstraint as CONSTRAINT_INTERVAL;
				CONSTRAINT_DATE_TIME bound = ci == null ? null : (ci.Upper ?? ci.Lower) as CONSTRAINT_DATE_TIME;
				return bound != null && bound.Kind == a_kind;
			}));
		}

		/// <summary>
		/// The allowed text value whose constraint takes codes of the terminology: a term set
		/// holding the code, or a terminology query on that terminology.
		/// </summary>
		public DATA_VALUE GetCodedTextOfTerminology(string a_code, string a_terminology)
		{
			return Copy(Find(dv =>
			{
				CONSTRAINT_TEXT ct = dv.DataConstraint as CONSTRAINT_TEXT;
				if (ct == null)
					return false;
				if (ct.TerminologyId == a_terminology)
					return true;
				return ct.TextType == CONSTRAINT_TEXT.TextConstraintType.TermSetOnly && ct.IsAllowed(a_terminology + "::" + a_code);
			}));
		}

		private static bool AllowsUnits(CONSTRAINT a_constraint, string a_units)
		{
			CONSTRAINT_QUANTITY q = a_constraint as CONSTRAINT_QUANTITY;
			return q != null && (!q.HasUnits() || q.UnitConstraint(a_units) != null);
		}

		private DATA_VALUE Find(System.Predicate<DATA_VALUE> a_match)
		{
			return _allowed.Find(a_match);
		}

		private DATA_VALUE FindInterval(ConstraintType a_boundType, System.Predicate<CONSTRAINT> a_bound)
		{
			return _allowed.Find(dv =>
			{
				CONSTRAINT_INTERVAL ci = dv.DataConstraint as CONSTRAINT_INTERVAL;
				return ci != null && ci.TypeOfInterval() == a_boundType && a_bound(ci.Upper ?? ci.Lower);
			});
		}

		private static DATA_VALUE Copy(DATA_VALUE a_prototype)
		{
			return a_prototype == null ? null : a_prototype.Clone();
		}
	}
}
