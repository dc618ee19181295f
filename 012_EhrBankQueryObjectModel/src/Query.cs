/*
 * Models a parsed query with SELECT, FROM, WHERE and ORDER BY parts and turns it back into query
 * text, optionally rewriting it first. NeedRefactoring decides whether a rewrite is needed by
 * walking the FROM containment chain and asking the WHERE expression about negations. ToString()
 * passes that decision to ToString(bool), which, when rewriting, inserts COMPOSITION containers
 * into the FROM chain through the RefactorFromClause overloads and prints the WHERE expression's
 * rewritten form. The rewrite replaces nodes reachable from this.from, so it changes the object's
 * state, not only the returned text. Other methods render the WHERE clause as an EHR path or
 * XPath, or read the EHR id from the FROM predicate.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;

namespace EhrBankQueryObjectModel
{
    public enum VersionPredicateValue
	{
		all_versions,
		latest_version,
		latest_trunk_version
	}

	/// <summary>
	/// XmlSerializer writes and reads instances under a root element named Query in the given
	/// namespace; each public read/write property becomes a serialized member.
	/// </summary>
	[Serializable()]
	[XmlRootAttribute("Query", Namespace="TalroTor/EhrBank/EQOM", IsNullable = false)]
	public class Query
	{
		private IdentifiedPathExpr select;
		private SequenceIdentifiedPathExpr orderBy;
		private PrimitiveClassExpr from;
		private IdentifiedExpr where;

		public IdentifiedPathExpr Select {

            get {return this.select;}

            set {this.select = value;}
        }

        public SequenceIdentifiedPathExpr OrderBy {

            get {return this.orderBy;}

            set {this.orderBy = value;}
        }

        public PrimitiveClassExpr From {

            get {return this.from;}

            set {this.from = value;}
        }

        public IdentifiedExpr Where {

            get {return this.where;}

            set {this.where = value;}
        }

        /// <summary>
        /// Checks FROM first and returns at once if it needs rewriting, so the WHERE negation check
        /// runs only when FROM is fine. From must be set, because NeedRefactoringFrom reads its
        /// ClassName without a null check.
        /// </summary>
        public Boolean NeedRefactoring()
        {
            Boolean needRefactoring = NeedRefactoringFrom(this.from);
            if (needRefactoring) return needRefactoring;
            if (this.Where != null)
            {
                Boolean needNegationRefactoring = this.Where.NeedNegationRefactoring();
                if (needNegationRefactoring) return true;
            }
            return false;
        }

        /// <summary>
        /// Select and From must both be set, otherwise ApplicationException is thrown. When
        /// refactor is true, RefactorFrom runs before the FROM text is built, so the printed FROM
        /// is the rewritten tree, and this.from keeps that rewritten tree after the call returns.
        /// </summary>
        public String ToString(bool refactor)
        {
           var builder = new System.Text.StringBuilder();
           builder.Append("SELECT ");
           if (this.select == null) throw new ApplicationException("select clause must not be null");
           builder.Append(this.select.ToString());
           if (refactor) RefactorFrom();
           builder.AppendLine();
           builder.Append("FROM ");
           if (this.from == null) throw new ApplicationException("from clause must not be null");
           builder.Append(this.from.ToString());
           if (this.where != null)
           {
               builder.AppendLine();
               builder.Append("WHERE ");
               if (refactor)
               {
                   builder.Append(this.where.RefactorExpression());
               }
               else
               {
                   builder.Append(this.where.ToString());
               }
           }
           return builder.ToString();
        }
        
		public override String ToString()
		{
            bool refactor = NeedRefactoring();
            return ToString(refactor);
		}

        /// <summary>
        /// The static arrays are set up when the type is initialized, before any instance field
        /// initializer runs, so these copies work even though the arrays are declared below.
        /// Contains uses ordinal, case-sensitive string comparison.
        /// </summary>
        readonly List<string> nonCompositionContainersList = new List<string>(nonCompositionContainers);
        
        // "EHR", "VERSIONED_OBJECT", "VERSION"
        private static string[] nonCompositionContainers = new string[]{
             "EHR", "VERSIONED_OBJECT", "VERSION"
        };

        readonly List<string> compositionContentClassList = new List<string>(compositionContentClasses);

        // "SECTION", "OBSERVATION", "EVALUATION", "INSTRUCTION", "ACTION", "ACTIVITY"
        // "ITEM_STRUCTURE", "ITEM_TREE", "ITEM_LIST", "ITEM_TABLE", "ITEM_SINGLE"
        // "ELEMENT", "ITEM", "CLUSTER"
        private static string[] compositionContentClasses = new string[]{
            "SECTION", "OBSERVATION", "EVALUATION", "INSTRUCTION", "ACTION", "ACTIVITY", 
            "ITEM_STRUCTURE", "ITEM_TREE", "ITEM_LIST", "ITEM_TABLE", "ITEM_SINGLE",
            "ELEMENT", "ITEM", "CLUSTER"
        };
        
        private const string compositionRmClass = "COMPOSITION";

        /// <summary>
        /// Example: FROM OBSERVATION o becomes COMPOSITION containing OBSERVATION o. FROM EHR e
        /// CONTAINS OBSERVATION o keeps EHR at the top, and the recursion makes it contain a new
        /// COMPOSITION that contains the OBSERVATION.
        /// </summary>
        private void RefactorFrom()
        {
            if (this.compositionContentClassList.Contains(this.from.ClassName))
            {
                this.from = this.AddCompositionContainer(this.from);
            }
            else
            {
                if (this.from.ClassName != compositionRmClass && this.from.Contains != null)
                {
                    var inFromPrimitiveClass = this.from.Contains.ClassExpr;  
                    RefactorFromClause(ref this.from, ref inFromPrimitiveClass);
                }
            }
        }

        /// <summary>
        /// A content class is wrapped only when it has no container or sits directly under EHR,
        /// VERSIONED_OBJECT or VERSION. Under COMPOSITION or another content class it is left as
        /// is. Any other class is descended through, and it becomes the container for the next
        /// level.
        /// </summary>
        private void RefactorFromClause(ref PrimitiveClassExpr container, ref PrimitiveClassExpr primitiveClass)
        {
            if (this.compositionContentClassList.Contains(primitiveClass.ClassName))
            {
                if (container == null || (container != null && this.nonCompositionContainersList.Contains(container.ClassName)))
                {
                    var newContainer = this.AddCompositionContainer(primitiveClass);
                    primitiveClass = newContainer;
                    if (container != null)
                    {
                        // A non-null container was reached through its Contains, so Contains is
                        // set here. With a null container, the wrapper reaches the caller only
                        // through the ref argument.
                        container.Contains.ClassExpr = primitiveClass;
                    }
                }
            }
            else
            {
                if (primitiveClass.Contains != null)
                {
                    var nextPrimitiveClass = primitiveClass.Contains.ClassExpr;
                    RefactorFromClause(ref primitiveClass, ref nextPrimitiveClass);
                }
            }

        }

        /// <summary>
        /// Both sides share one container. A wrapping call on either side overwrites
        /// container.Contains.ClassExpr with that side's wrapper alone, so the rebuilt boolean node
        /// must be written back after both calls to restore the combined expression.
        /// </summary>
        private void RefactorFromClause(ref PrimitiveClassExpr container, ref BooleanClassExpr booleanExpr)
        {
            var leftClassExpr = booleanExpr.LeftExpr;
            RefactorFromClause(ref container, ref leftClassExpr);
            // The recursive call hands back the possibly wrapped node through its reference
            // argument rather than keeping the one from before the call.
            var rightClassExpr = booleanExpr.RightExpr;
            RefactorFromClause(ref container, ref rightClassExpr);
            booleanExpr = new BooleanClassExpr(leftClassExpr, booleanExpr.Type, rightClassExpr);
            container.Contains.ClassExpr = booleanExpr;
        }

        /// <summary>
        /// Anything that is not a PrimitiveClassExpr is treated as a BooleanClassExpr.
        /// </summary>
        private void RefactorFromClause(ref PrimitiveClassExpr container, ref ClassExpr classExpr)
        {
            var primitiveClass = classExpr as PrimitiveClassExpr;
            if (primitiveClass != null)
            {
                RefactorFromClause(ref container, ref primitiveClass);
                classExpr = primitiveClass;
            }
            else
            {
                var booleanExpr = classExpr as BooleanClassExpr;
                RefactorFromClause(ref container, ref booleanExpr);
                classExpr = booleanExpr;
            }
        }
        
        /// <summary>
        /// The new COMPOSITION node gets null as its second constructor argument and contains the
        /// given expression unchanged.
        /// </summary>
        private PrimitiveClassExpr AddCompositionContainer(ClassExpr classExpr)
        {
            var compositionClassExpr = new PrimitiveClassExpr(compositionRmClass, null);
            compositionClassExpr.Contains = new ContainsExpr(classExpr);
            return compositionClassExpr;
        }

        /// <summary>
        /// Returns false once a COMPOSITION is reached on the path. At a leaf, it returns false
        /// only for EHR, VERSIONED_OBJECT or VERSION. Example: EHR CONTAINS OBSERVATION gives true,
        /// EHR alone gives false, and EHR CONTAINS COMPOSITION CONTAINS OBSERVATION gives false.
        /// </summary>
        private Boolean NeedRefactoringFrom(PrimitiveClassExpr primitiveClass)
        {
            if (primitiveClass.ClassName == compositionRmClass)
            {
                return false;
            }
            else 
            {
                if (primitiveClass.Contains != null)
                {
                    return NeedRefactoringFrom(primitiveClass.Contains.ClassExpr);
                }
                else
                {
                    if (this.nonCompositionContainersList.Contains(primitiveClass.ClassName))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        private Boolean NeedRefactoringFrom(ClassExpr classExpr)
        {
            var primitiveClass = classExpr as PrimitiveClassExpr;
            if (primitiveClass != null)
            {
                return NeedRefactoringFrom(primitiveClass);
            }
            else
            {
                return NeedRefactoringFrom(classExpr as BooleanClassExpr);
            }
        }

        /// <summary>
        /// True if either side needs rewriting. The right side is checked only when the left does
        /// not.
        /// </summary>
        private Boolean NeedRefactoringFrom(BooleanClassExpr booleanClassExpr)
        {
            var classExpr = booleanClassExpr.LeftExpr;
            Boolean retVal = NeedRefactoringFrom(classExpr);
            if (retVal) return retVal;
            return NeedRefactoringFrom(booleanClassExpr.RightExpr);
        }

        /// <summary>
        /// Where must be set; the text comes entirely from the WHERE expression.
        /// </summary>
        public String ToEhrPathWhereClause()
        {
            return this.where.ToEhrPath();
        }

        /// <summary>
        /// The WHERE XPath must contain a slash. Example: o/data/value gives identifier o and path
        /// /data/value. That path gets a // plus node prefix when the FROM class named o has an
        /// archetype node predicate, gets an extra leading slash when its predicate is not
        /// comparable, and stays as is when there is no predicate or a different comparable one.
        /// </summary>
        public String ToXPathWhereClause()
        {
            string xPath = this.where.ToXPath();
            string classIdentifier = xPath.Substring(0, xPath.IndexOf("/"));
            xPath = xPath.Substring(classIdentifier.Length);
            var cr = new ClassRepository();
            var hostingClassExpr = cr.GetClassWithIdentifier(this.from, classIdentifier);
            var hostingPredicate = hostingClassExpr.Predicate;
            if (hostingPredicate != null)
            {
                if (hostingPredicate is ComparablePredicateExpr)
                {
                    var comparablePredicate = (ComparablePredicateExpr)hostingPredicate;
                    if (comparablePredicate is ArchetypeNodePredicate)
                    {
                        string identifierXPath = ((ArchetypeNodePredicate)comparablePredicate).ToXPath();
                        xPath = "//" + identifierXPath + xPath;
                    }
                }
                else
                {
                    xPath = "/" + xPath;
                }
            }
            return xPath;
        }

        /// <summary>
        /// Only a FROM class named EHR, compared ignoring case, yields a value; otherwise the
        /// result is null. Its predicate is cast directly, so it must be a comparable predicate
        /// whose right side is a value operand. A missing predicate returns null.
        /// </summary>
        public String GetEhrUid()
        {
            String ehrUid = null;
            var primitiveClassExpr = this.From;
            if (String.Compare(primitiveClassExpr.ClassName, "EHR", true) == 0)
            {
                var comparablePredicateExpr = (ComparablePredicateExpr)primitiveClassExpr.Predicate;
                if (comparablePredicateExpr == null) return ehrUid;
                var operand = (ValuePredicateOperand)comparablePredicateExpr.RightExpr;
                ehrUid = operand.DataValue;
            }
            return ehrUid;
        }

}
}
