/*
 * Abstract base for the boolean operator nodes of the WHERE tree, such as
 * UnaryBooleanIdentifiedExpr.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A logical operator over identified expressions.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public abstract class BooleanIdentifiedExpr : IdentifiedExpr
    {
        public BooleanIdentifiedExpr()
        {
        }

        /// <summary>
        /// Its constructors only pass the operator kind on to IdentifiedExpr's Type.
        /// </summary>
        public BooleanIdentifiedExpr(OperatorKind.Operator type)
            : base(type)
        {
        }
    }
}
