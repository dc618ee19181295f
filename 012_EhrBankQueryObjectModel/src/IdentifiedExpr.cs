using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// Root of the WHERE clause tree: an operator applied to identified paths and operands.
    /// XmlInclude lets the serializer write and read the concrete subclasses through this type.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlInclude(typeof(ComparableIdentifiedExpr))]
    [XmlInclude(typeof(BinaryBooleanIdentifiedExpr))]
    [XmlInclude(typeof(UnaryBooleanIdentifiedExpr))]
    [XmlInclude(typeof(UnaryIdentifiedExpr))]
    public abstract class IdentifiedExpr
    {
        private OperatorKind.Operator type;
        private bool processed = false;

        public IdentifiedExpr()
        {
        }

        public IdentifiedExpr(OperatorKind.Operator type)
        {
            this.type = type;
        }

        public OperatorKind.Operator Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Indicate if an expression has been processed
        /// </summary>
        [XmlIgnore]
        public virtual bool Processed
        {
            get { return processed; }
            set { processed = value; }
        }

        public abstract string ToEhrPath();

        public abstract string ToXPath();

        public abstract bool Evaluate();

        public abstract bool HasProcessed();

        /// <summary>
        /// True when the expression tests the class with the given identifier.
        /// </summary>
        public abstract bool HasCriteria(string identifier);

        /// <summary>
        /// The text of NOT applied to this expression, with the negation pushed down to the
        /// comparisons.
        /// </summary>
        internal abstract string PreprocessNegation();

        /// <summary>
        /// True when a NOT in this expression stands before a boolean expression that
        /// RefactorExpression can push the negation into.
        /// </summary>
        public virtual bool NeedNegationRefactoring()
        {
            return false;
        }

        /// <summary>
        /// The text of this expression with every negation pushed down to the comparisons.
        /// </summary>
        public virtual string RefactorExpression()
        {
            return ToString();
        }
    }
}
