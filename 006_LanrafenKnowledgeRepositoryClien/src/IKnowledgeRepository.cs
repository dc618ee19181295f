using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	///	A knowledgeRepository is a central place where machine-processable information objects
	///	are created, updated, and maintained.
	/// 
	///	This interface exposes all public members available at the client side to consume 
	/// information objects
	/// </summary>
	/// <remarks>
	///	The two main design patterns used in this class are the <see cref="Strategy"/> and the
	///	<see cref="Observer"/> patterns both found in the Gang of Four book <cite>Design
	///	Patterns</cite> Gamma at Al. Addison-Wesley 1995
	/// </remarks>
	[CustomFactory(typeof(KnowledgeRepositoryCustomFactory))]
	public interface IKnowledgeRepository
	{
		/// <summary>
		/// Event fired when a repository admin adds a item to the repository.
		/// </summary>
		event System.EventHandler<RepositoryItemChangedEventArgs> RepositoryItemChanged;
		/// <summary>
		/// Raised for repository-wide changes, carrying no item detail.
		/// </summary>
		event System.EventHandler RepositoryChanged;
		
		/// <summary>
		/// The number of items available to the consumer.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// The adapter decides the shape of the returned object from the item's metadata.
		/// </summary>
		object GetItem(object id,IOutputAdapter outputAdapter);

		/// <summary>
		/// The reader deserializes the item into T; T must be a reference type.
		/// </summary>
		T GetItem<T>(object id, IItemReader<T> reader) where T : class;

		RepositoryItemMetaData GetItemMetaData(object id);

		/// <summary>
		/// Returns metadata matching the patterns, ordered by the supplied comparer.
		/// </summary>
		List<RepositoryItemMetaData> FindItemMetaData(string[] patterns, IComparer<RepositoryItemMetaData> comparer);
		/// <summary>
		/// True when an item with this id is available to the consumer.
		/// </summary>
		bool Contains(object id);

		/// <summary>
		/// Expose the set of items available to consumer
		/// </summary>
		IEnumerable<RepositoryItemMetaData> MetaDataItems { get; }

        	}
}
