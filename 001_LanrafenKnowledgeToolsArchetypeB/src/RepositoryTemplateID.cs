/*
 * Describes a template held in a repository, identified by its GUID rather than by its path or
 * name. Every field starts null and is filled only through its setter.
 */
namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	public class RepositoryTemplateID : IRepositoryResource
	{
        private string _guid;
        private string _path;
        private string _conceptText;
        private string _rootArchetypeId;

        public RepositoryTemplateID()
		{
		}

        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public string ConceptText
        {
            get { return _conceptText; }
            set { _conceptText = value; }
        }

        public string RootArchetypeID
        {
            get { return _rootArchetypeId; }
            set { _rootArchetypeId = value; }
        }

        /// <summary>
        /// Returns GUID as it is, so it is null until GUID is set.
        /// </summary>
        public string IdentifierAsString()
        {
            return GUID;
        }
	}
}
