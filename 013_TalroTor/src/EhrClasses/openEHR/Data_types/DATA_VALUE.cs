using System;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// A data value and the constraint it is checked against. A plain DATA_VALUE stands for a
	/// value of any type (or, with a CONSTRAINT_MULTIPLE, for a choice of types).
	/// </summary>
	public class DATA_VALUE
	{
		private CONSTRAINT _dataConstraint;

		public event ChangeValueEventHandler ValueChanged;

		public DATA_VALUE() : this(new CONSTRAINT_ANY())
		{
		}

		public DATA_VALUE(CONSTRAINT a_constraint)
		{
			_dataConstraint = a_constraint;
		}

		public CONSTRAINT DataConstraint
		{
			get { return _dataConstraint; }
			set { _dataConstraint = value; }
		}

		/// <summary>Sets the value from its text form; the subclasses say which.</summary>
		public virtual void SetFromString(string a_value)
		{
			throw new NotSupportedException(GetType().Name + " has no text form.");
		}

		/// <summary>Whether the constraint allows a value of the kind: a kind offered by a choice, the constraint's own kind, or any kind when unconstrained.</summary>
		public virtual bool isAllowedDataType(CONSTRAINT.ConstraintType a_type)
		{
			CONSTRAINT_MULTIPLE choice = _dataConstraint as CONSTRAINT_MULTIPLE;
			if (choice != null)
				return choice.IsAllowedType(a_type);
			return _dataConstraint == null || _dataConstraint.DataConstraintType == a_type || _dataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.ANY;
		}

		/// <summary>Whether no value has been given.</summary>
		public virtual bool isNull()
		{
			return true;
		}

		/// <summary>A copy with its own copy of the constraint and no ValueChanged handlers.</summary>
		public DATA_VALUE Clone()
		{
			DATA_VALUE copy = (DATA_VALUE)MemberwiseClone();
			copy.ValueChanged = null;
			if (_dataConstraint != null)
				copy._dataConstraint = _dataConstraint.Copy();
			copy.CopyContents();
			return copy;
		}

		/// <summary>Gives a copy its own copies of the lists it holds.</summary>
		protected virtual void CopyContents()
		{
		}

		protected void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
	}
}
