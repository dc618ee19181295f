namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Repository instance using a <see cref="IOutputAdapter"/> strategy
	/// transform object using the <see cref="OutputAdapter"/> supplied during
	/// object initialization. 
	/// </summary>
	public interface IOutputAdapter
	{
		/// <summary>
		/// Method used to trasform objects before returning them to the consumer
		/// </summary>
		/// <param name="metaData">The meta data of the service supplied by the
		/// repository administrator</param>
		/// <returns>Return an transformed output object by the <see cref="OutputAdapter"/></returns>
		object Output(RepositoryItemMetaData metaData);
	}
}
