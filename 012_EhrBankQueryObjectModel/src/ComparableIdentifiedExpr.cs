/*
 * Models one comparison in an identified expression: a path on the left, an operator, and an
 * operand on the right. ToString and negation use the full comparison. The path forms return only
 * the left path, so the operator and right side never reach ToEhrPath or ToXPath. HasCriteria
 * matches on the identifier of the left path.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]


    public class ComparableIdentifiedExpr : IdentifiedExpr
    {
        private IdentifiedPath leftOperand;
        private IdentifiedOperand rightOperand;

        public ComparableIdentifiedExpr()
        {
        }
        public ComparableIdentifiedExpr(IdentifiedPath leftOperand, OperatorKind.Operator type, IdentifiedOperand rightOperand)
            :base(type)
        {
            this.leftOperand = leftOperand;
            this.rightOperand = rightOperand;
        }

        public IdentifiedPath LeftOperand
        {
            get { return leftOperand; }
            set { leftOperand = value; }
        }
        public IdentifiedOperand RightOperand
        {
            get { return rightOperand; }
            set { rightOperand = value; }
        }
        public override string ToString()
        {
            // An unset left operand gives the empty string. Whenever the left operand is set, the
            // right operand must be set too.
            String s = "";
            if (leftOperand != null)
            {
                s = s + leftOperand.ToString() +" " + OperatorKind.StringValue(Type)+" "  + rightOperand.ToString();
            }

            return s;

        }

        public override string ToEhrPath()
        {
            // Only the path is rendered here; the comparison itself is left out.
            string result =  leftOperand.ToEhrPath();
            return result;
        }

        public override string ToXPath()
        {
            string result = leftOperand.ToXPath();
            return result;
        }

        public String GetIdentifier()
        {
            return leftOperand.Identifier;
        }

        #region IEvaluatable Members

        public override bool Evaluate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HasProcessed()
        {
            // A leaf has no children, so its own flag, set through Processed, is the whole answer.
            return Processed;
        }

        #endregion


        public override bool HasCriteria(string identifier)
        {
            return String.Compare(GetIdentifier(), identifier, true) == 0;
        }

        /// <summary>
        /// Example: a node that renders as "p &gt; 1" becomes "NOT p &gt; 1".
        /// BinaryBooleanIdentifiedExpr builds on this to negate whole trees.
        /// </summary>
        internal override string PreprocessNegation()
        {
            return "NOT " + ToString();
        }
    }
}
