/*
 * Models a bracketed comparison predicate and renders it either as EHR path text or as an XPath
 * predicate. LeftExpr, Type and RightExpr are plain settable properties, so both renderers need
 * the two operands set; a null operand gives a NullReferenceException.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A predicate comparing a path with an operand, such as [name/value='x'].
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ComparablePredicateExpr : PredicateExpr
    {
        private OperatorKind.Operator type;
        private PathPredicateOperand leftExpr;
        private PredicateOperand rightExpr;

        public ComparablePredicateExpr()
        {
        }

        public OperatorKind.Operator Type
        {
            get { return type; }
            set { type = value; }
        }

        public PathPredicateOperand LeftExpr
        {
            get { return leftExpr; }
            set { leftExpr = value; }
        }

        public PredicateOperand RightExpr
        {
            get { return rightExpr; }
            set { rightExpr = value; }
        }

        public override string ToEhrPath()
        {
            // For a left path p, operator text op from OperatorKind.StringValue and right operand
            // r, the result is [p op r], with single spaces around op.
            return "[" + leftExpr.ToEhrPath() + " " + OperatorKind.StringValue(type) + " " + rightExpr.ToEhrPath() + "]";
        }

        public override string ToXPath()
        {
            return "[" + leftExpr.ToEhrPath() + " " + OperatorKind.StringValue(type) + " " + rightExpr.ToXPath() + "]";
        }
    }
}
