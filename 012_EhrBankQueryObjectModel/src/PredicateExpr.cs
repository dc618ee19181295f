using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A node predicate, the bracketed part of a class or path step such as [at0001].
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlInclude(typeof(ComparablePredicateExpr))]
    [XmlInclude(typeof(ArchetypeNodePredicate))]
    [XmlInclude(typeof(BooleanPredicateExpr))]
    [XmlInclude(typeof(VersionPredicateExpression))]
    public abstract class PredicateExpr
    {
        public abstract string ToEhrPath();

        public abstract string ToXPath();

        /// <summary>
        /// A predicate is written in queries as it stands in paths, brackets included.
        /// </summary>
        public override string ToString()
        {
            return ToEhrPath();
        }
    }
}
