/*
 * Filters the inherited repository tree down to the items that match a search. DoSearch hands Fill
 * a predicate built from Field and Contains, so each archetype or template is listed only if its
 * chosen field holds the text.
 */
using System;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;

namespace TemplateTool.ExplorerComponent
{
	/// <summary>
	/// Explorer of the repository items that match a search.
	/// </summary>
	public class SearchExplorer : Explorer
	{
		/// <summary>
		/// Lists the archetypes or templates whose field named by the criteria holds the text
		/// (compared in lower case).
		/// </summary>
		public void DoSearch(string text, DisplayType displayType, ExplorerViewType itemType, RepositorySearchCriteria criteria)
		{
			// Fill calls this predicate for each item. An item of the wrong kind for the criteria
			// yields a null field and is left out.
			Fill(delegate(IRepositoryResource resource) { return Contains(Field(resource, criteria), text); }, itemType);
			// Fill expands every folder, so the list display collapses them again afterwards.
			if (displayType == DisplayType.List)
			{
				tvDirectory.CollapseAll();
			}
		}

		private static string Field(IRepositoryResource resource, RepositorySearchCriteria criteria)
		{
			RepositoryArchetypeID archetype = resource as RepositoryArchetypeID;
			RepositoryTemplateID template = resource as RepositoryTemplateID;
			// Each criterion reads one kind of id. For example, TemplateName asked of an archetype
			// id gives null.
			switch (criteria)
			{
				case RepositorySearchCriteria.ArchetypeConceptText:
					return archetype == null ? null : archetype.ConceptText;
				case RepositorySearchCriteria.ArchetypeConceptDescription:
					return archetype == null ? null : archetype.ConceptDescription;
				case RepositorySearchCriteria.ArchetypeID:
					return archetype == null ? null : archetype.Value;
				case RepositorySearchCriteria.TemplateName:
					return template == null ? null : template.ConceptText;
				case RepositorySearchCriteria.TemplateRootArchetypeID:
					return template == null ? null : template.RootArchetypeID;
				default:
					return null;
			}
		}

		private static bool Contains(string field, string text)
		{
			// A null field never matches, whatever the text.
			return field != null && field.ToLowerInvariant().Contains(text);
		}
	}
}
