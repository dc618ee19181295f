namespace Lanrafen.KnowledgeRepositoryClient.EhrMetaData
{
    /// <summary>
    /// Gives an operational template repository's item as its
    /// <see cref="TalroTor.OpenEhrV1.OperationalTemplate.OperationalTemplate"/>.
    /// </summary>
    public class OperationalTemplateOutputAdapter : IOutputAdapter
    {
        public object Output(RepositoryItemMetaData metaData)
        {
            return new CachedOperationalTemplateReader().Read(metaData);
        }
    }
}
