using System;

namespace TalroTor.EhrBank.VirtualEhrApi
{
	/// <summary>
	/// Delegate for the composition builder disposing event
	/// </summary>
	/// <param name="sender">The sender of the event</param>
	/// <param name="e">The arguments</param>
	public delegate void CompositionBuilderDisposingEventHandler(object sender, CompositionBuilderDisposingEventArgs e);
}
