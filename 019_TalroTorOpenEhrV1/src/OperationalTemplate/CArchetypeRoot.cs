using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Validation;

namespace TalroTor.OpenEhrV1.OperationalTemplate
{
    /// <summary>
    /// openEHR C_ARCHETYPE_ROOT: the root node of an archetype inside an operational template. Its
    /// node id is the archetype id, which the nodes it constrains have as archetype node id.
    /// </summary>
    public class CArchetypeRoot : CComplexObject
    {
        /// <summary>
        /// The reference model release that archetyped nodes are built in.
        /// </summary>
        public const string RmVersion = "1.0.1";

        public ArchetypeId ArchetypeId { get; set; }

        /// <summary>
        /// A new node of the RM type, archetyped by this archetype.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                object result = base.DefaultValue;
                Locatable locatable = result as Locatable;
                if (locatable != null)
                {
                    locatable.ArchetypeDetails = new Archetyped(ArchetypeId, null, RmVersion);
                }
                return result;
            }
        }

        /// <summary>
        /// Whether the value is a node of this archetype, with every node below it allowed by the
        /// archetype.
        /// </summary>
        public bool ValidValue(object value)
        {
            return value != null && ArchetypeModelValidator.Invalidity(value, this, "", null) == null;
        }
    }
}
