/*
 * Care entry whose data is a history of events. Contained objects, attribute lookup and copying
 * follow the same pattern as EVALUATION, through the shared Structures helper.
 */
using System.Collections.Generic;
using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>Something observed or measured, as a history of events.</summary>
	public class OBSERVATION : CARE_ENTRY
	{
		public HISTORY Data { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return Structures(Data, Protocol);
		}

		internal override object AttributeValue(string a_attribute)
		{
			return a_attribute == "data" ? Data : base.AttributeValue(a_attribute);
		}

		protected override void CopyContents()
		{
			base.CopyContents();
			Data = CopyChild(Data);
		}

		/// <summary>
		/// Drops null arguments and keeps the order, e.g. Structures(null, p) returns just p. An
		/// entry without data or protocol therefore reports fewer contained objects.
		/// </summary>
		internal static EHR_OBJECT[] Structures(params EHR_OBJECT[] a_structures)
		{
			List<EHR_OBJECT> objects = new List<EHR_OBJECT>();
			foreach (EHR_OBJECT o in a_structures)
			{
				if (o != null)
					objects.Add(o);
			}
			return objects.ToArray();
		}
	}
}
