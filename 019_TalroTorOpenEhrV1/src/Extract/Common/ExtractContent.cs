/*
 * Base for the content forms a chapter can carry, holding the archetype node id and name that
 * every form shares and checking both in its one constructor.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Extract.Common
{
    /// <summary>
    /// openEHR EXTRACT_CONTENT: what a chapter carries; the kind of extract decides its form.
    /// </summary>
    public abstract class ExtractContent
    {
        private string archetypeNodeId;
        private DvText name;

        /// <summary>
        /// Protected, so only derived content types can build it, and each must pass a non-empty
        /// archetype node id and a name.
        /// </summary>
        protected ExtractContent(string archetypeNodeId, DvText name)
        {
            Check.Require(!string.IsNullOrEmpty(archetypeNodeId), "archetypeNodeId must not be null or empty");
            Check.Require(name != null, "name must not be null");

            this.archetypeNodeId = archetypeNodeId;
            this.name = name;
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
    }
}
