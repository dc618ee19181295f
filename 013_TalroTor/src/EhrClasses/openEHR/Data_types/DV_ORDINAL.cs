/*
 * Parses and stores an ordinal. SetFromString splits the text at its first bar, reads the number
 * before it as an invariant int and hands the rest to DV_CODED_TEXT to build the symbol. When the
 * constraint lists allowable values, it requires one with the same number and defining code.
 * Number and symbol are stored together only after every check passes.
 */
using System.Globalization;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// An ordinal: a number and the coded symbol it stands for. Its text form is the number, a
	/// bar and the symbol's text form, e.g. 1|local::at0028|Mild|.
	/// </summary>
	public class DV_ORDINAL : DV_ORDERED
	{
		private int _value;
		private DV_CODED_TEXT _symbol;

		public DV_ORDINAL() : this(new CONSTRAINT_ORDINAL())
		{
		}

		public DV_ORDINAL(CONSTRAINT_ORDINAL a_constraint) : base(a_constraint)
		{
		}

		public new CONSTRAINT_ORDINAL DataConstraint
		{
			get { return (CONSTRAINT_ORDINAL)base.DataConstraint; }
			set { base.DataConstraint = value; }
		}

		public int Value { get { return _value; } }
		public DV_CODED_TEXT Symbol { get { return _symbol; } }
		public string Text { get { return _symbol == null ? null : _symbol.Text; } }

		public override void SetFromString(string a_value)
		{
			Check.Require(a_value != null, "ordinal must not be null.");
			int bar = a_value.IndexOf('|');
			// Requiring bar > 0 rejects both a missing bar and a bar at the start, e.g.
			// "|local::at0028|Mild|" with no number.
			Check.Require(bar > 0, "'" + a_value + "' is not an ordinal.");
			int number;
			Check.Require(int.TryParse(a_value.Substring(0, bar).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number), "'" + a_value + "' is not an ordinal.");
			DV_CODED_TEXT symbol = new DV_CODED_TEXT();
			symbol.SetFromString(a_value.Substring(bar + 1));
			if (DataConstraint != null && DataConstraint.AllowableValues.Count > 0)
			{
				bool allowed = false;
				foreach (DV_ORDINAL ordinal in DataConstraint.AllowableValues)
					allowed |= ordinal.Value == number && Equals(ordinal.Symbol.DefiningCode, symbol.DefiningCode);
				Check.Require(allowed, "ordinal " + a_value + " is not allowed by the constraint.");
			}
			_value = number;
			_symbol = symbol;
			OnValueChanged();
		}

		public override string ToString()
		{
			return _value.ToString(CultureInfo.InvariantCulture) + "|" + (_symbol == null ? "" : _symbol.DefiningCode + "|" + _symbol.Text + "|");
		}
	}
}
