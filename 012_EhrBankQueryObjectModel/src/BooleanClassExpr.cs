/*
 * Joins two class expressions with a boolean operator in a query's class part, so the result can
 * stand wherever a single ClassExpr is expected. Both the processing state and the
 * identifier-to-tree-path map come from the two sides. HasProcessed needs both sides done, and the
 * map is the union of the left and right maps.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlInclude(typeof(PrimitiveClassExpr))]
    [XmlInclude(typeof(ContainsExpr))]
    [XmlInclude(typeof(BooleanClassExpr))]
    public class BooleanClassExpr : ClassExpr
    {
        private OperatorKind.Operator type;
        private ClassExpr leftExpr;
        private ClassExpr rightExpr;

        public BooleanClassExpr()
        {

        }
        public BooleanClassExpr(ClassExpr leftExpr, OperatorKind.Operator type, ClassExpr rightExpr)
        {
            this.type = type;
            this.leftExpr = leftExpr;
            this.rightExpr = rightExpr;
        }

        public OperatorKind.Operator Type
        {
            get { return type; }
            set { type = value; }
        }
        public ClassExpr LeftExpr
        {
            get { return leftExpr; }
            set { leftExpr = value; }
        }

        public ClassExpr RightExpr
        {
            get { return rightExpr; }
            set { rightExpr = value; }
        }
        public override string ToString()
        {
            String opString = OperatorKind.StringValue(type);
            // base.ToString() returns the empty string, so the result is just "(left OP right)".
            return "(" + base.ToString() + leftExpr.ToString() + " " + opString + " " + rightExpr.ToString() + ")";
        }

        public override bool HasProcessed()
        {
            return leftExpr.HasProcessed() && rightExpr.HasProcessed();
        }

        /// <summary>
        /// Each side builds its own map lazily through IdentifiedTreePaths before the two are
        /// merged.
        /// </summary>
        protected override void BuildTreePathForIdentifiers()
        {
            Dictionary<String, List<String>> rightPaths = RightExpr.IdentifiedTreePaths();
            Dictionary<String, List<String>> leftPaths  = LeftExpr.IdentifiedTreePaths();
            if (identifieredClassPaths == null)
            {
                identifieredClassPaths = new Dictionary<string, List<string>>();
            }
            // Left entries go in first. Dictionary.Add throws if an identifier appears on both
            // sides, so identifiers must be unique across the two operands.
            foreach (String identifier in leftPaths.Keys)
            {
                identifieredClassPaths.Add(identifier, leftPaths[identifier]);
            }
            foreach (String identifier in rightPaths.Keys)
            {
                identifieredClassPaths.Add(identifier, rightPaths[identifier]);
            }
        }
    }
}
