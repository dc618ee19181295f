using DesignByContract;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// What a repository knows of one of its items without reading it: the id the item is asked
	/// for by. Items readers have cached are keyed by their metadata, so two metadata are equal
	/// only when they name the same item in the same state.
	/// </summary>
	public abstract class RepositoryItemMetaData
	{
		readonly object id;

		protected RepositoryItemMetaData(object id)
		{
			Check.Require(id != null, "id must not be null.");
			this.id = id;
		}

		public object Id
		{
			get { return id; }
		}

		public override bool Equals(object obj)
		{
			RepositoryItemMetaData other = obj as RepositoryItemMetaData;
			return other != null && other.GetType() == GetType() && id.Equals(other.id);
		}

		public override int GetHashCode()
		{
			return id.GetHashCode();
		}
	}
}
