/*
 * Represents an AND or OR join of two identified expressions and renders it as text in three
 * forms. ToString wraps the join in parentheses, ToEhrPath keeps the operator symbol from
 * OperatorKind.StringValue, and ToXPath lowercases that symbol. Processed, HasProcessed and
 * HasCriteria recurse into both operands, so the whole tree reports processed only when every leaf
 * does. PreprocessNegation pushes a negation down the tree by De Morgan's rule: it negates each
 * operand recursively and swaps AND with OR.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class BinaryBooleanIdentifiedExpr : BooleanIdentifiedExpr
    {
       private IdentifiedExpr leftExpr, rightExpr;

        public BinaryBooleanIdentifiedExpr()
        {

        }
        /// <summary>
        /// The operator goes to the base constructor, which keeps it as Type, while the two
        /// operands are kept here. Both operands must be set before any rendering or recursion,
        /// because every member below dereferences them.
        /// </summary>
        public BinaryBooleanIdentifiedExpr(IdentifiedExpr leftExpr, OperatorKind.Operator type, IdentifiedExpr rightExpr)
            :base(type)
        {
            this.leftExpr = leftExpr;
            this.rightExpr = rightExpr;
        }
        /// <summary>
        /// Indicate if a class expression has been processed
        /// </summary>
        public override bool Processed
        {
            // Setting the flag passes the value to both operands, since this node keeps no flag of
            // its own. Reading the flag goes back through HasProcessed.
            set { LeftExpr.Processed = value; rightExpr.Processed = value; }
            get { return HasProcessed(); }
        }

        /// <summary>
        /// The left operand of this boolean expression
        /// </summary>
        public IdentifiedExpr LeftExpr
        {
            get { return leftExpr; }
            set { leftExpr = value; }
        }
        /// <summary>
        /// The right operand of this boolean expression
        /// </summary>
        public IdentifiedExpr RightExpr
        {
            get { return rightExpr; }
            set { rightExpr = value; }
        }

        public override string ToString()
        {
            return "(" + leftExpr.ToString() + " " + OperatorKind.StringValue(Type) + " " + rightExpr.ToString() + ")";
        }

        public override string ToEhrPath()
        {
            // The operator's query symbol is inserted between the two paths, separated by spaces.
            return leftExpr.ToEhrPath() + " " + OperatorKind.StringValue(Type) + " " + rightExpr.ToEhrPath();
        }

        public override string ToXPath()
        {
            // Example: with Type op_or this gives left + " or " + right, whereas ToEhrPath gives "
            // OR " between the same paths.
            return leftExpr.ToXPath() + " " + OperatorKind.StringValue(Type).ToLower() + " " + rightExpr.ToXPath();
        }

        #region IEvaluatable Members

        public override bool Evaluate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HasProcessed()
        {
            return  leftExpr.HasProcessed() && rightExpr.HasProcessed();
        }

        public override bool HasCriteria(string identifier)
        {
             // Returns true if either side mentions the identifier. The leaves compare identifiers
             // without regard to case.
             return   leftExpr.HasCriteria(identifier) || rightExpr.HasCriteria(identifier);
        }

        /// <summary>
        /// Example: for (A AND B), where A renders as "p &gt; 1" and B renders as "q &lt; 2", this
        /// returns "(NOT p &gt; 1 OR NOT q &lt; 2)". That string is the negation of the original
        /// join.
        /// </summary>
        internal override string PreprocessNegation()
        {   
            StringBuilder r = new StringBuilder();
            r.Append("(");
            string leftResult = LeftExpr.PreprocessNegation();
            r.Append(leftResult);
            string operation = RefactorBooleanOperator(Type);
            r.Append(" "+operation + " ");
            string rightResult = RightExpr.PreprocessNegation();
            r.Append(rightResult);
            r.Append(")");
            return r.ToString();
        }
        /// <summary>
        /// Reverses NOT operator for op_and and op_or.
        /// </summary>
        private string RefactorBooleanOperator(OperatorKind.Operator type)
        {
            switch (type)
            {
                case OperatorKind.Operator.op_and:
                    return OperatorKind.StringValue(OperatorKind.Operator.op_or);
                case OperatorKind.Operator.op_or:
                    return OperatorKind.StringValue(OperatorKind.Operator.op_and);
                default:
                    // Only AND and OR are swapped. Any other operator, such as op_xor, makes the
                    // whole negation throw.
                    throw new ApplicationException(OperatorKind.StringValue(type) + " is not supported for negation refactoring");
            }
        }
        #endregion
    }
}
