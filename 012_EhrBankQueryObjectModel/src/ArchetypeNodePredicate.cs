using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// The archetype_node_id predicate of a class or path step: an archetype id, a node id such
    /// as at0001, a pattern {/.../} or a parameter, written [openEHR-EHR-OBSERVATION.bp.v1].
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ArchetypeNodePredicate : ComparablePredicateExpr
    {
        public ArchetypeNodePredicate()
        {
        }

        /// <summary>
        /// The archetype node id compared with, null when the predicate holds a pattern or a
        /// parameter.
        /// </summary>
        public string ArchetypeNodeId
        {
            get
            {
                ValuePredicateOperand value = RightExpr as ValuePredicateOperand;
                if (value != null)
                {
                    return value.DataValue;
                }
                return null;
            }
        }

        public override string ToEhrPath()
        {
            string archetypeNodeId = ArchetypeNodeId;
            if (String.IsNullOrEmpty(archetypeNodeId))
            {
                archetypeNodeId = RightExpr.ToEhrPath();
            }
            return "[" + archetypeNodeId + "]";
        }

        /// <summary>
        /// Selects any element with this archetype node id, e.g.
        /// *[@archetype_node_id='openEHR-EHR-OBSERVATION.bp.v1'].
        /// </summary>
        public override string ToXPath()
        {
            return "*[@archetype_node_id='" + ArchetypeNodeId + "']";
        }
    }
}
