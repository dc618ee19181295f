/*
 * Common contract for repository entries: identifier text, concept text and path.
 */
namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
    public interface IRepositoryResource
    {
        string IdentifierAsString();
        string ConceptText { get; set; }
        string Path { get; set; }

    }
}
