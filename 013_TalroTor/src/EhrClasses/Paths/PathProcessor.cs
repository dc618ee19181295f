using System.Collections.Generic;
using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.Paths
{
	/// <summary>Paths of the attributes of an object that hold data values.</summary>
	public static class PathProcessor
	{
		/// <summary>
		/// The attribute paths, relative to the object, of its data values: an element's value
		/// first, then its null flavour; an event's time (and an interval event's width); and the
		/// name every object has.
		/// </summary>
		public static string[] GetAttributePaths(EHR_OBJECT a_object)
		{
			List<string> paths = new List<string>();
			if (a_object is ELEMENT)
			{
				paths.Add("/value");
				paths.Add("/null_flavour");
			}
			else if (a_object is EVENT)
			{
				paths.Add("/time");
				if (a_object is INTERVAL_EVENT)
					paths.Add("/width");
			}
			paths.Add("/name");
			return paths.ToArray();
		}
	}
}
