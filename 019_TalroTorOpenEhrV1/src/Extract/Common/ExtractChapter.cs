/*
 * Bundles one chapter's archetype node id, name, entity identifier and content, all of which are
 * required at construction. The setters are private and only the constructor assigns the fields,
 * so the four references stay fixed once a chapter is built.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Extract.Common
{
    /// <summary>
    /// openEHR EXTRACT_CHAPTER: the content an extract holds about one entity.
    /// </summary>
    public class ExtractChapter
    {
        private string archetypeNodeId;
        private DvText name;
        private ExtractEntityIdentifier entityIdentifier;
        private ExtractContent content;

        public ExtractChapter(string archetypeNodeId, DvText name, ExtractEntityIdentifier entityIdentifier, ExtractContent content)
        {
            // A null argument or an empty archetype node id fails its precondition before any
            // field is set, so a chapter never holds a missing part.
            Check.Require(!string.IsNullOrEmpty(archetypeNodeId), "archetypeNodeId must not be null or empty");
            Check.Require(name != null, "name must not be null");
            Check.Require(entityIdentifier != null, "entityIdentifier must not be null");
            Check.Require(content != null, "content must not be null");

            this.archetypeNodeId = archetypeNodeId;
            this.name = name;
            this.entityIdentifier = entityIdentifier;
            this.content = content;
        }

        public string ArchetypeNodeId
        {
            get { return archetypeNodeId; }
            private set { archetypeNodeId = value; }
        }

        public DvText Name
        {
            get { return name; }
            private set { name = value; }
        }

        public ExtractEntityIdentifier EntityIdentifier
        {
            get { return entityIdentifier; }
            private set { entityIdentifier = value; }
        }

        public ExtractContent Content
        {
            get { return content; }
            private set { content = value; }
        }
    }
}
