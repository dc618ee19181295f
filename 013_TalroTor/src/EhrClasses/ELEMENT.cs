using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>A leaf item: its data value, or the reason (null flavour) there is none.</summary>
	public class ELEMENT : ITEM
	{
		public DATA_VALUE DataValue { get; set; }
		public DV_CODED_TEXT NullFlavor { get; set; }

		protected override void CopyContents()
		{
			if (DataValue != null)
				DataValue = DataValue.Clone();
		}
	}
}
