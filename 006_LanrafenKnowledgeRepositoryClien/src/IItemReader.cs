namespace Lanrafen.KnowledgeRepositoryClient
{
    /// <summary>
    /// Repository instance using a <see cref="IItemReader{T}"/> will read
    /// knowledge objects of the generic type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IItemReader<T>
    {
        /// <summary>
        /// Deserialize knowledge object
        /// </summary>
        /// <param name="metadata"></param>
        /// <returns></returns>
        T Read(RepositoryItemMetaData metadata);
    }
}
