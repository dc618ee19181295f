/*
 * Fields a repository search can match against, for archetypes or templates.
 */
namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
    public enum RepositorySearchCriteria
    {
        ArchetypeID,
        TemplateRootArchetypeID,
        ArchetypeConceptText,
        TemplateName,
        ArchetypeConceptDescription
    }
}
