/*
 * Searches a tree of class expressions chained through CONTAINS and reads archetype data from it.
 * The lookups check each PrimitiveClassExpr and then follow its Contains target recursively.
 * GetClassWithIdentifier also descends both sides of a BooleanClassExpr, while
 * GetClassWithClassName throws on one. GetTypeString maps operators to query symbols for
 * BooleanPredicateExpr. The class holds no state, so one instance can serve any number of lookups.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [XmlType(IncludeInSchema=false)]
    public class ClassRepository
    {
        public ClassRepository()
        {

        }

        /// <summary>
        /// Returns list of class expression with the specified class name. 
        /// It must be aware that, this specified class could be a CONTAINS class expression. 
        /// In order to find a CONTAINS class expression for this specified class name, 
        /// the Contains member must be searched as well.
        /// </summary>
        public ClassExprArchetypes GetClassWithClassName(ClassExpr classExpr, string className)
        {
            // When nothing matches, this stays a fresh, unfilled result, so callers get an empty
            // object rather than null.
            ClassExprArchetypes classWithClassName = new ClassExprArchetypes();
            // This list holds at most one class, because the search stops at the first match and
            // does not look further down that class's chain.
            List<PrimitiveClassExpr> testList = new List<PrimitiveClassExpr>();
            if (classExpr is PrimitiveClassExpr)
            {
                PrimitiveClassExpr primi = (PrimitiveClassExpr)classExpr;

                // "entry", in any case, is a generic name. It matches any of the four entry
                // classes below rather than a class literally named entry.
                if (String.Compare(className, "entry", true) == 0)
                {
                    if (String.Compare(primi.ClassName, "Observation", true) == 0 || String.Compare(primi.ClassName, "Evaluation", true) == 0
                        || String.Compare(primi.ClassName, "Instruction", true) == 0 || String.Compare(primi.ClassName, "Action", true) == 0)
                    {
                        testList.Add(primi);
                        classWithClassName.ClassList = testList;
                    }
                    else
                    {
                        ContainsExpr ce = primi.Contains;
                        if (ce != null)
                        {
                            // With no match here, the answer is whatever the contained class
                            // yields. Example: searching the chain COMPOSITION contains SECTION
                            // contains OBSERVATION for "entry" returns the OBSERVATION.
                            classWithClassName = GetClassWithClassName(ce.ClassExpr, className);
                        }

                    }
                }
                else if (String.Compare(className, "entry", true) != 0)
                {
                    // ClassName always comes back uppercased, so the case-insensitive compare is
                    // what lets "observation" match it.
                    if (String.Compare(primi.ClassName, className, true) == 0)
                    {
                        testList.Add(primi);
                        classWithClassName.ClassList = testList;
                    }
                    else
                    {
                        ContainsExpr ce = primi.Contains;
                        if (ce != null)
                        {
                            classWithClassName = GetClassWithClassName(ce.ClassExpr, className);
                        }
                    }
                }
                
            }
            else if (classExpr is BooleanClassExpr)
            {
                // A boolean class expression anywhere the search reaches makes it throw. Name
                // lookups therefore work only over chains of primitive classes.
                throw new NotImplementedException("BooleanClassExpr");
            }
            // Any other ClassExpr type, or null, falls through to the empty result.
            return classWithClassName;
        }

        /// <summary>
        /// Runs a depth-first search and returns the first class whose Identifier equals classId
        /// exactly, case included. Returns null when no class matches.
        /// </summary>
        public PrimitiveClassExpr GetClassWithIdentifier(ClassExpr classExpr, string classId)
        {
            if (classExpr is PrimitiveClassExpr)
            {
                PrimitiveClassExpr compExpr = (PrimitiveClassExpr)classExpr;
                if (compExpr.Identifier == classId)
                {
                    return compExpr;
                }
                else
                {
                    ContainsExpr ce = compExpr.Contains;
                    if (ce != null)
                    {
                        return GetClassWithIdentifier(ce.ClassExpr, classId);
                    }
                }

            }
            else if (classExpr is BooleanClassExpr)
            {
                BooleanClassExpr boo = (BooleanClassExpr)classExpr;

                // The left side is searched fully, including its Contains chain, before the right
                // side. So when an identifier appears more than once, the leftmost class wins.
                PrimitiveClassExpr cl = GetClassWithIdentifier(boo.LeftExpr, classId);
                if (cl != null)
                {
                    return cl;
                }
                else
                {
                    return GetClassWithIdentifier(boo.RightExpr, classId);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the archetype id as the data value on the right side of an ArchetypeNodePredicate.
        /// Returns null for a null class, a class with no predicate, or any other predicate type.
        /// </summary>
        public string GetArchetypeId(PrimitiveClassExpr compClass)
        {
            string result = null;
            if (compClass != null)
            {
                PredicateExpr pe = compClass.Predicate;
                if (pe is ComparablePredicateExpr)
                {

                    ComparablePredicateExpr cpe = (ComparablePredicateExpr)pe;
                    if (cpe is ArchetypeNodePredicate)
                    {
                        ArchetypeNodePredicate anp = (ArchetypeNodePredicate)cpe;
                        // The right operand must be a ValuePredicateOperand; any other operand
                        // type makes this cast throw InvalidCastException.
                        result = ((ValuePredicateOperand)anp.RightExpr).DataValue;
                    }


                }
            }
            return result;
        }

        public bool HasPredicate(ClassExpr c)
        {
            return false;
        }

        /// <summary>
        /// Returns the String value of a defined type.
        /// </summary>
        public static String GetTypeString(OperatorKind.Operator type)
        {
            // Gives the query symbol for an operator. Some operators throw here although
            // StringValue covers them.
            switch (type)
            {
                case OperatorKind.Operator.op_and:
                    {
                        return "AND";
                    }
                case OperatorKind.Operator.op_divide:
                    {

                        return "/";
                    }
                case OperatorKind.Operator.op_eq:
                    {
                        return "=";
                    }



                case OperatorKind.Operator.op_ge:
                    {
                        return ">=";
                    }
                case OperatorKind.Operator.op_gt:
                    {
                        return ">";
                    }
                case OperatorKind.Operator.op_le:
                    {
                        return "<=";
                    }
                case OperatorKind.Operator.op_lt:
                    {
                        return "<";
                    }
                case OperatorKind.Operator.op_ne:
                    {
                        // StringValue pads this symbol with spaces, but the result here is a bare
                        // "!=".
                        return "!=";
                    }
                case OperatorKind.Operator.op_minus:
                    {
                        return "-";
                    }
                case OperatorKind.Operator.op_multiply:
                    {
                        return "*";
                    }
                case OperatorKind.Operator.op_or:
                    {
                        return "OR";
                    }
                case OperatorKind.Operator.op_plus:
                    {
                        return "+";
                    }
                default:
                    // This branch is reached for op_matches, op_not, op_xor, op_implies, op_null
                    // and op_exists.
                    throw new NotSupportedException("Type is not supported: " + type.ToString());

            }

        }

    }
}
