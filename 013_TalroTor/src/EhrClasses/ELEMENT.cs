using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>A leaf item: its data value, or the reason (null flavour) there is none.</summary>
	public class ELEMENT : ITEM
	{
		public DATA_VALUE DataValue { get; set; }
		public DV_CODED_TEXT NullFlavor { get; set; }

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "value": return DataValue;
				case "null_flavour": return NullFlavor;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			if (DataValue != null)
				DataValue = DataValue.Clone();
			if (NullFlavor != null)
				NullFlavor = (DV_CODED_TEXT)NullFlavor.Clone();
		}
	}
}
