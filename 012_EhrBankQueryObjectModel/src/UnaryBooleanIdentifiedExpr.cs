/*
 * Wraps one identified expression under a boolean operator and mostly forwards to it. The EHR
 * path, XPath, processed state and criteria checks all come from the inner expression, while
 * ToString puts the operator text in front. For negation, RefactorExpression asks the inner
 * expression for its negated text. PreprocessNegation, used when this node is itself negated,
 * returns the inner expression's refactored text.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// NOT applied to an identified expression.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class UnaryBooleanIdentifiedExpr : BooleanIdentifiedExpr
    {
        private IdentifiedExpr expression;

        public UnaryBooleanIdentifiedExpr()
        {
        }

        public IdentifiedExpr Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        public override string ToString()
        {
            return OperatorKind.StringValue(Type) + " " + expression.ToString();
        }

        public override string ToEhrPath()
        {
            // The operator is dropped here, so the path forms are the same as the inner
            // expression's.
            return expression.ToEhrPath();
        }

        public override string ToXPath()
        {
            return expression.ToXPath();
        }

        public override bool Evaluate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HasProcessed()
        {
            return expression.HasProcessed();
        }

        public override bool HasCriteria(string identifier)
        {
            return expression.HasCriteria(identifier);
        }

        internal override string PreprocessNegation()
        {
            // NOT (NOT a) is a.
            return expression.RefactorExpression();
        }

        public override bool NeedNegationRefactoring()
        {
            // Only a binary boolean inner expression counts; a comparison or another unary node
            // gives false.
            return expression is BinaryBooleanIdentifiedExpr;
        }

        public override string RefactorExpression()
        {
            // Asks the inner expression to produce its own text with NOT applied.
            return expression.PreprocessNegation();
        }
    }
}
