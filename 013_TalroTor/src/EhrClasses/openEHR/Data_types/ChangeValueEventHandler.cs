using System;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>Handles the change of a data value's value.</summary>
	public delegate void ChangeValueEventHandler(object sender, EventArgs e);
}
