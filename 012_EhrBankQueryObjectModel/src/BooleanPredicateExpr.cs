/*
 * Combines two predicate expressions with a boolean operator and renders them as one bracketed
 * predicate.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class BooleanPredicateExpr : PredicateExpr
    {
        OperatorKind.Operator type;
        PredicateExpr leftExpr, rightExpr;
        
        public BooleanPredicateExpr() { }

        public BooleanPredicateExpr(PredicateExpr leftExpr, OperatorKind.Operator type, PredicateExpr rightExpr)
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

        public PredicateExpr LeftExpr
        {
            get { return leftExpr; }
            set { leftExpr = value; }
        }

        public PredicateExpr RightExpr
        {
            get { return rightExpr; }
            set { rightExpr = value; }
        }


        public override string ToXPath()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override string ToEhrPath()
        {
            // The brackets where the two predicates meet are removed so that both share one pair.
            // Example: a left of "[a]" and a right of "[b]" with op_or become "[a or b]".
            string leftEhrPath = leftExpr.ToEhrPath();
            
            string leftPath = leftEhrPath.EndsWith("]") ? leftEhrPath.Substring(0, leftEhrPath.Length - 1) : leftEhrPath;
            
            string rightEhrPath = rightExpr.ToEhrPath();
            
            string rightPath = rightEhrPath.StartsWith("[") ? rightEhrPath.Substring(1) : rightEhrPath;

            // The symbol comes from GetTypeString rather than StringValue and is lowercased here.
            // Operators that GetTypeString does not map, such as op_matches or op_xor, throw
            // NotSupportedException.
            return leftPath + " " + ClassRepository.GetTypeString(type).ToLower() + " " + rightPath;
        }

    }
}
