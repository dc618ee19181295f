using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// An operand of a node predicate. A parameter ($name) stands both in predicates and in
    /// identified comparisons, so predicate operands are identified operands too.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public abstract class PredicateOperand : IdentifiedOperand
    {
    }
}
