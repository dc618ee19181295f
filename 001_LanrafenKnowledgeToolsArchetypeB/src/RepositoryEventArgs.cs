using System;

namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	/// <summary>
	/// Tells the listeners of a repository change whether the archetypes or the templates changed.
	/// </summary>
	public class RepositoryEventArgs : EventArgs
	{
		private bool archetypesChanged;

		public RepositoryEventArgs(bool archetypesChanged)
		{
			this.archetypesChanged = archetypesChanged;
		}

		public bool ArchetypesChanged
		{
			get { return archetypesChanged; }
		}
	}
}
