using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// The right-hand side of an identified comparison.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlInclude(typeof(ValueIdentifiedOperand))]
    [XmlInclude(typeof(ValuePredicateOperand))]
    [XmlInclude(typeof(ParameterPredicateOperand))]
    [XmlInclude(typeof(PathPredicateOperand))]
    public abstract class IdentifiedOperand
    {
        public abstract string ToEhrPath();

        public abstract string ToXPath();
    }
}
