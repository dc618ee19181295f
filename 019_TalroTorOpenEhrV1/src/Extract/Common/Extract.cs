/*
 * Holds an extract's archetype node id, its name, a newly generated uid, the id of its source
 * system and a list of its chapters. The public constructor checks the required parts. The
 * protected parameterless constructor and the protected setters let derived types, such as one
 * filled by reading XML, set the fields themselves.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Extract.Common
{
    /// <summary>
    /// openEHR EXTRACT: content taken from a system to be sent elsewhere, in chapters. Each extract
    /// gets a new uid.
    /// </summary>
    public class Extract
    {
        private string archetypeNodeId;
        private DvText name;
        private HierObjectId uid;
        private HierObjectId systemId;
        private Support.Assumed.List<ExtractChapter> chapters;

        protected Extract()
        {
        }

        public Extract(string archetypeNodeId, DvText name, HierObjectId systemId, ExtractChapter[] chapters)
        {
            Check.Require(!string.IsNullOrEmpty(archetypeNodeId), "archetypeNodeId must not be null or empty");
            Check.Require(name != null, "name must not be null");
            Check.Require(systemId != null, "systemId must not be null");

            this.archetypeNodeId = archetypeNodeId;
            this.name = name;
            // The uid is never taken as a parameter: each call of this constructor gets its own
            // uid from HierObjectId.NewObjectId.
            this.uid = HierObjectId.NewObjectId();
            this.systemId = systemId;
            // Builds a list from the array; chapters are not checked, and a null array leaves
            // Chapters null rather than empty.
            this.chapters = chapters == null ? null : new Support.Assumed.List<ExtractChapter>(chapters);
        }

        public string ArchetypeNodeId
        {
            get { return archetypeNodeId; }
            protected set { archetypeNodeId = value; }
        }

        public DvText Name
        {
            get { return name; }
            protected set { name = value; }
        }

        public HierObjectId Uid
        {
            get { return uid; }
            protected set { uid = value; }
        }

        /// <summary>
        /// The system the extract was taken from.
        /// </summary>
        public HierObjectId SystemId
        {
            get { return systemId; }
            protected set { systemId = value; }
        }

        public Support.Assumed.List<ExtractChapter> Chapters
        {
            get { return chapters; }
            protected set { chapters = value; }
        }
    }
}
