/*
 * Pairs an operator with one identified path and forwards rendering to that path, while ToString
 * puts the operator text in front. HasProcessed reads the Processed flag inherited from
 * IdentifiedExpr. HasCriteria compares the path's identifier with the one given.
 * PreprocessNegation is the leaf case of negation push-down: it only puts NOT before its own text.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// An operator applied to one identified path, such as EXISTS o/data.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class UnaryIdentifiedExpr : IdentifiedExpr
    {
        private IdentifiedPath identifiedPath;

        public UnaryIdentifiedExpr()
        {
        }

        public IdentifiedPath IdentifiedPath
        {
            get { return identifiedPath; }
            set { identifiedPath = value; }
        }

        public override string ToString()
        {
            return OperatorKind.StringValue(Type) + " " + identifiedPath.ToString();
        }

        public override string ToEhrPath()
        {
            return identifiedPath.ToEhrPath();
        }

        public override string ToXPath()
        {
            return identifiedPath.ToXPath();
        }

        public override bool Evaluate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HasProcessed()
        {
            return Processed;
        }

        public override bool HasCriteria(string identifier)
        {
            // The comparison ignores case, so identifier O matches a path rooted at o; a null path
            // identifier matches only a null argument.
            return String.Compare(identifiedPath.Identifier, identifier, true) == 0;
        }

        internal override string PreprocessNegation()
        {
            // For example, EXISTS o/data becomes "NOT EXISTS o/data".
            return "NOT " + ToString();
        }
    }
}
