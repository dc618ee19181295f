using System.ComponentModel;

using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.EhrBank.VirtualEhrApi
{
	/// <summary>
	/// An extension to the composition builder that notifies of property changes and disposal.
	/// </summary>
	public interface INotifyingCompositionBuilder : ICompositionBuilder, INotifyPropertyChanged
	{
		/// <summary>
		/// Raised when the builder is being disposed, so listeners can release their hold on it.
		/// </summary>
		event CompositionBuilderDisposingEventHandler Disposing;
		/// <summary>
		/// Completes compositio builder and disposes. 
		/// </summary>
		/// <param name="rolledBack">if set to <c>true</c> state of composition will not be persisted.</param>
		void Dispose(bool rolledBack);
	}
}
