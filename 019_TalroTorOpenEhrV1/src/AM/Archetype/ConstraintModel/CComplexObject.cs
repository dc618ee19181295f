using DesignByContract;
using TalroTor.OpenEhrV1.Common.Archetyped;

namespace TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel
{
    /// <summary>
    /// The openEHR C_COMPLEX_OBJECT: the constraint on a node with attributes.
    /// </summary>
    public partial class CComplexObject : CObject
    {
        public Support.Assumed.List<CAttribute> Attributes { get; set; }

        /// <summary>
        /// A new object of the RM type, with the node id as its archetype node id.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                object result = OpenEhrFactory.CreateRmType(RmTypeName);
                Locatable locatable = result as Locatable;
                if (locatable != null)
                    locatable.ArchetypeNodeId = NodeId;
                return result;
            }
        }

        /// <summary>
        /// The constraint the path leads to from this one, attribute by attribute, each step's
        /// node taken by its node id; null when there is none.
        /// </summary>
        public CObject ConstraintAtPath(string path)
        {
            Check.Require(path != null, "path must not be null");

            Path steps = new Path(path);
            CObject result = this;
            if (steps.Current == null)
                return result;
            do
            {
                CComplexObject complex = result as CComplexObject;
                result = complex == null ? null : complex.ChildConstraint(steps.Current);
            } while (result != null && steps.NextStep());
            return result;
        }

        /// <summary>
        /// The child constraint of the step's attribute for the step's node id, or the first
        /// child when the step gives none.
        /// </summary>
        internal CObject ChildConstraint(PathStep step)
        {
            if (Attributes == null)
                return null;
            foreach (CAttribute attribute in Attributes)
            {
                if (attribute.RmAttributeName != step.Attribute || attribute.Children == null)
                    continue;
                foreach (CObject child in attribute.Children)
                {
                    if (step.ArchetypeNodeId.Length == 0 || child.NodeId == step.ArchetypeNodeId)
                        return child;
                }
            }
            return null;
        }
    }
}
