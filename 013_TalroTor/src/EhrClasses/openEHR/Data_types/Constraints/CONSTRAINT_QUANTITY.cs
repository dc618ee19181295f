using System.Collections;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on a quantity: its physical property and the units it may be given in, each
	/// with its own limits.
	/// </summary>
	public class CONSTRAINT_QUANTITY : CONSTRAINT
	{
		private DV_CODED_TEXT _physicalProperty;
		private Hashtable _allowedUnits = new Hashtable();

		public CONSTRAINT_QUANTITY() : base(ConstraintType.QUANTITY)
		{
		}

		public DV_CODED_TEXT PhysicalProperty
		{
			get { return _physicalProperty; }
			set { _physicalProperty = value; }
		}

		/// <summary>The unit constraints (CONSTRAINT_QUANTITY_UNIT) keyed by their unit.</summary>
		public Hashtable AllowedUnits
		{
			get { return _allowedUnits; }
		}

		public bool HasUnits()
		{
			return _allowedUnits.Count > 0;
		}

		public string[] Units()
		{
			string[] units = new string[_allowedUnits.Count];
			_allowedUnits.Keys.CopyTo(units, 0);
			return units;
		}

		public CONSTRAINT_QUANTITY_UNIT UnitConstraint(string a_unit)
		{
			return _allowedUnits[a_unit] as CONSTRAINT_QUANTITY_UNIT;
		}

		/// <summary>
		/// Whether a magnitude in a unit is allowed: any when no units are listed, otherwise the
		/// unit must be listed and the magnitude within its limits.
		/// </summary>
		internal bool IsAllowed(double a_magnitude, string a_unit)
		{
			if (!HasUnits())
				return true;
			CONSTRAINT_QUANTITY_UNIT unit = UnitConstraint(a_unit);
			return unit != null && unit.Contains(a_magnitude);
		}

		internal override CONSTRAINT Copy()
		{
			CONSTRAINT_QUANTITY copy = (CONSTRAINT_QUANTITY)base.Copy();
			copy._allowedUnits = new Hashtable(_allowedUnits);
			return copy;
		}
	}
}
