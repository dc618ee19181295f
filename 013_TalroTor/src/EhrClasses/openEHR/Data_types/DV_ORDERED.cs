/*
 * Base for ordered data values. Alongside the constraint held by DATA_VALUE, it carries a normal
 * range, a list of reference ranges and a normal-status code.
 */
using System.Collections.Generic;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A value with an order, its normal range, other reference ranges and normal status.</summary>
	public abstract class DV_ORDERED : DATA_VALUE
	{
		private ReferenceRange _normalRange;
		private List<ReferenceRange> _referenceRanges = new List<ReferenceRange>();
		private CODE_PHRASE _normalStatus;

		protected DV_ORDERED(CONSTRAINT a_constraint) : base(a_constraint)
		{
		}

		public ReferenceRange NormalRange
		{
			get { return _normalRange; }
			set { _normalRange = value; }
		}

		public List<ReferenceRange> ReferenceRanges
		{
			get { return _referenceRanges; }
		}

		public CODE_PHRASE NormalStatus
		{
			get { return _normalStatus; }
			set { _normalStatus = value; }
		}

		protected override void CopyContents()
		{
			// When contents are copied, the copy gets a new list holding the same ReferenceRange
			// objects, so adding to one list does not change the other.
			_referenceRanges = new List<ReferenceRange>(_referenceRanges);
		}
	}
}
