namespace TemplateTool
{
	/// <summary>
	/// One entry of a node's value list (list values, units, data types, names, null flavours,
	/// subjects): the value and the state it has in the template against the archetype.
	/// </summary>
	public class ListValueItem
	{
		public enum ValueState
		{
			Normal,
			Original,
			Checked,
			UnChecked,
			Selected,
			Added,
			Removed,
			ValueFromDb
		}

		public ListValueItem()
		{
		}

		public ListValueItem(object value, ValueState state)
		{
			Value = value;
			StateOfValue = state;
		}

		public object Value { get; set; }

		public ValueState StateOfValue { get; set; }

		/// <summary>
		/// Whether another item's numeric constraint has the unit of this item's; a predicate for
		/// finding a unit in a node's unit list.
		/// </summary>
		public bool HasSameUnit(ListValueItem other)
		{
			AbstractNumericConstraint mine = Value as AbstractNumericConstraint;
			AbstractNumericConstraint theirs = other.Value as AbstractNumericConstraint;
			return mine != null && theirs != null && mine.Unit == theirs.Unit;
		}

		/// <summary>
		/// The value's own text, as the check lists and property grids show it.
		/// </summary>
		public override string ToString()
		{
			return Value == null ? string.Empty : Value.ToString();
		}
	}
}
