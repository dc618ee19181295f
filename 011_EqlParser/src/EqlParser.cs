/*
 * Turns a parsed query into an XML document. The template base class parses the input and calls
 * one CreateRule_ method for each grammar rule it reduces. The Data of each child token holds
 * either the matched terminal text or the context object an earlier rule built. Each rule builds,
 * wraps or reshapes a tree of contexts: SimpleContext leaves that hold a text value, and
 * ComplexContext nodes that hold ordered children. Many rules rename or retype a child after it
 * was built, so the element name a node gets depends on the rule that finally takes it. After a
 * parse, ToXml on the parser serializes whatever tree the last reduction produced.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using GoldParser;

namespace EqlParser
{
	/// <summary>
	/// Grammar actions that map each reduced rule to a context node. Later rules depend on the Name
	/// and Type strings that earlier rules set.
	/// </summary>
	public class EqlParser : EqlParserTemplate
	{
		/// <summary>
		/// Written only on the root Query element, as its default xmlns and as the first half of
		/// its xsi:schemaLocation together with XML_SCHEMA.
		/// </summary>
		private const string XML_NAMESPACE = "TalroTor/EhrBank/EQOM";
		private const string XML_SCHEMA = "schema0.xsd";

        /// <summary>
        /// Element names and xsi:type values for path nodes. Rules also compare a node's Name
        /// against these to tell a single item from a list that is already built, so changing a
        /// value changes both the output and that test.
        /// </summary>
        private const string IDENTIFIED_PATH_EXPR_SEQ = "SequenceIdentifiedPathExpr";
        private const string IDENTIFIED_PATH_ARRAY = "ArrayOfIdentifiedPath";
        private const string IDENTIFIED_PATHS = "Paths";
        private const string IDENTIFIED_PATH = "IdentifiedPath";
        /// <summary>
        /// Has the same text as PREDICATE_PATH_PARTS, so a PathParts node built from an object path
        /// is also recognised as the predicate form in
        /// CreateRule_Predicateequality_Comparableoperator.
        /// </summary>
        private const string IDENTIFIED_PATH_PARTS = "PathParts";
        private const string IDENTIFIED_PATH_PART = "IdentifiedAttribute";
		/// <summary>
		/// Child names of a value operand: one holds the data type word (string, boolean, integer,
		/// float or date) and the other holds the literal text.
		/// </summary>
		private const string OPERAND_DATA_TYPE = "DataType";
		private const string OPERAND_VALUE = "DataValue";
        
		/// <summary>
		/// Name and xsi:type strings for class expressions in the FROM and CONTAINS parts.
		/// </summary>
		private const string CLASS_EXPR = "ClassExpr";
        private const string VERSION_PREDICATE = "VersionPredicateExpression";
        private const string IDENTIFIER = "Identifier";
        private const string PRIMITIVE_CLASS_EXPR = "PrimitiveClassExpr";
        private const string CLASS_NAME = "ClassName";

        /// <summary>
        /// xsi:type values the operand and value-list rules use to tell a list, a single literal
        /// and a primitive pattern operand apart.
        /// </summary>
        private const string VALUE_LIST_OPERAND = "ValueListOperand";
		private const string VALUE_IDENTIFIED_OPERAND = "ValueIdentifiedOperand";
		private const string PRIMITIVE_OPERAND = "PrimitiveOperand";
        
		private const string PREDICATE_PATH_PARTS = "PathParts";
		private const string PREDICATE_ATTRIBUTE = "PredicateAttribute";
		private const string PREDICATE_ATTRIBUTE_ARRAY = "ArrayOfPredicateAttribute";
        
		/// <summary>
		/// Operator codes written as the text of a Type child. GetOperatorEnum maps operator
		/// symbols and keywords to these codes. Some rules write a code directly instead.
		/// </summary>
		private const string OPERATOR_EQUALS = "op_eq";
		private const string OPERATOR_NOT_EQUALS = "op_ne";
		private const string OPERATOR_GREATER_THAN = "op_gt";
		private const string OPERATOR_LESS_THAN = "op_lt";
		private const string OPERATOR_GREATER_THAN_EQUAL = "op_ge";
		private const string OPERATOR_LESS_THAN_EQUAL = "op_le";
		private const string OPERATOR_AND = "op_and";
		private const string OPERATOR_XOR = "op_xor";
		private const string OPERATOR_OR = "op_or";
		private const string OPERATOR_MATCHES = "op_matches";
		private const string OPERATOR_NOT = "op_not";
		private const string OPERATOR_EXISTS = "op_exists";

        /// <summary>
        /// xsi:type values for boolean (AND/OR), unary (NOT) and EXISTS identified expressions.
        /// </summary>
        private const string BINARY_BOOLEAN_IDENTIFIED_EXPR = "BinaryBooleanIdentifiedExpr";
		private const string BOOLEAN_IDENTIFIED_EXPR = "BooleanIdentifiedExpr";
        private const string UNARY_BOOLEAN_IDENTIFIED_EXPR = "UnaryBooleanIdentifiedExpr";
		private const string UNARY_IDENTIFIED_EXPR = "UnaryIdentifiedExpr";

		/// <summary>
		/// Loads the compiled grammar table from a manifest resource in this assembly. The name
		/// must match the embedded resource exactly, and GetManifestResourceStream returns null
		/// when no resource has that name.
		/// </summary>
		public EqlParser() :
			base(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("EqlParser.EQL.cgt"))
		{
			// Both constructors set TrimReductions, so a parser built from the resource and one
			// built from a grammar file reduce input the same way.
			TrimReductions = true;
		}

		/// <summary>
		/// Loads the compiled grammar table from the given file path instead of the embedded
		/// resource.
		/// </summary>
		public EqlParser(string GrammarFilename) :
			base(GrammarFilename)
		{
			TrimReductions = true;
		}

		#region Public Methods

		/// <summary>
		/// Serializes the tree from the most recent reduction. Call it after a parse has finished.
		/// </summary>
		public string ToXml()
		{
			// The cast returns null when CurrentReduction is null or is not a context, and in that
			// case the method returns null instead of XML.
			IXmlContext reduction = CurrentReduction as IXmlContext;
			if (reduction != null)
			{
				return reduction.ToXml();
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region Private Methods
        /// <summary>
        /// Joins the Data text of each token with " | ". For example, tokens holding a and b give
        /// "a | b". A null or empty list gives an empty string.
        /// </summary>
        private static string ShowToken(List<Token> Tokens)
        {
			string result = "";
            if (Tokens != null)
            {
                foreach (Token value in Tokens)
                {
					// A separator goes before every item except the first, so the output has no
					// leading or trailing " | ".
					if (result!="")
					{
						result += " | ";
					}
                    result += value.Data.ToString();
                }
            }
			return result;
        }

        #endregion

        #region Implementations of Rules
		/// <summary>
		/// Root node of a two-part query. It is the only kind of node built with the namespace and
		/// schema, so those attributes appear only at the top. Children follow token order 0, 1.
		/// </summary>
		protected override Reduction CreateRule_Query(List<Token> Tokens)
		{
			return new ComplexContext("Query", XML_NAMESPACE, XML_SCHEMA)
			{
                Reductions = 
				{
					Tokens[0].Data as BaseContext, 
					Tokens[1].Data as BaseContext 
				}
			};
		}

		/// <summary>
		/// Three-part query. Children follow token order 0, 1, 2.
		/// </summary>
		protected override Reduction CreateRule_Query2(List<Token> Tokens)
		{
			return new ComplexContext("Query", XML_NAMESPACE, XML_SCHEMA)
			{
                Reductions = 
				{
					Tokens[0].Data as BaseContext, 
					Tokens[1].Data as BaseContext, 
					Tokens[2].Data as BaseContext 
				}
			};
		}

		/// <summary>
		/// Children are added in token order 0, 2, 1, so the XML element for token 2 comes before
		/// the one for token 1, whatever their order in the source text.
		/// </summary>
		protected override Reduction CreateRule_Query3(List<Token> Tokens)
		{
			return new ComplexContext("Query", XML_NAMESPACE, XML_SCHEMA)
			{
                Reductions = 
				{
					Tokens[0].Data as BaseContext, 
					Tokens[2].Data as BaseContext, 
					Tokens[1].Data as BaseContext 
				}
			};
		}

		/// <summary>
		/// Children are added in token order 0, 3, 1, 2. The element for token 3 is moved up to
		/// second place in the output.
		/// </summary>
		protected override Reduction CreateRule_Query4(List<Token> Tokens)
		{
			return new ComplexContext("Query", XML_NAMESPACE, XML_SCHEMA)
			{
                Reductions = 
				{
					Tokens[0].Data as BaseContext, 
					Tokens[3].Data as BaseContext, 
					Tokens[1].Data as BaseContext,
					Tokens[2].Data as BaseContext 
				}
			};
		}
        
		/// <summary>
		/// Select always ends up with exactly one Paths child. If token 1 reduced to a single
		/// IdentifiedPath, it is wrapped in a new Paths array. If it is already a Paths list, it is
		/// added unchanged.
		/// </summary>
		protected override Reduction CreateRule_Select_Select(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Select", IDENTIFIED_PATH_EXPR_SEQ);
			ComplexContext identifiedPathsContext = Tokens[1].Data as ComplexContext;
			if (identifiedPathsContext.Name == IDENTIFIED_PATHS)
			{
				result.Reductions.Add(identifiedPathsContext);
			}else
			{
				ComplexContext paths = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY);
				result.Reductions.Add(paths);
                paths.Reductions.Add(identifiedPathsContext);
			}
			return result;
		}

		/// <summary>
		/// Builds the Select node the same way as CreateRule_Select_Select, from token 2. It then
		/// inserts that node at index 0 of the context from token 1 and returns the new Select node
		/// itself.
		/// </summary>
		protected override Reduction CreateRule_Select_Select2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
			ComplexContext selectContext = new ComplexContext("Select", IDENTIFIED_PATH_EXPR_SEQ);
			ComplexContext identifiedPathsContext = Tokens[2].Data as ComplexContext;
			if (identifiedPathsContext.Name == IDENTIFIED_PATHS)
			{
				selectContext.Reductions.Add(identifiedPathsContext);
			}else
			{
				ComplexContext paths = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY);
				selectContext.Reductions.Add(paths);
                paths.Reductions.Add(identifiedPathsContext);
			}
			result.Reductions.Insert(0, selectContext);
			return selectContext;
		}


		/// <summary>
		/// This form has no direction token, so Direction is written as BACKWARD. The node is named
		/// Query, and its MaximumResult child holds the integer text exactly as it was matched.
		/// </summary>
		protected override Reduction CreateRule_Top_Top_Integer(List<Token> Tokens)
		{
			return new ComplexContext("Query")
			{
				Reductions =
				{
					new SimpleContext("MaximumResult", Tokens[1].Data.ToString()),
					new SimpleContext("Direction", "BACKWARD")
				}
			};
		}

		/// <summary>
		/// Direction is copied from the text of token 2 exactly as written, so its case follows the
		/// source query.
		/// </summary>
		protected override Reduction CreateRule_Top_Top_Integer_Backward(List<Token> Tokens)
		{
			return new ComplexContext("Query")
			{
				Reductions =
				{
					new SimpleContext("MaximumResult", Tokens[1].Data.ToString()),
					new SimpleContext("Direction", Tokens[2].Data.ToString())
				}
			};
		}

		/// <summary>
		/// Built the same way as the backward form. The direction word is copied from token 2.
		/// </summary>
		protected override Reduction CreateRule_Top_Top_Integer_Forward(List<Token> Tokens)
		{
			return new ComplexContext("Query")
			{
				Reductions =
				{
					new SimpleContext("MaximumResult", Tokens[1].Data.ToString()),
					new SimpleContext("Direction", Tokens[2].Data.ToString())
				}
			};
		}

		/// <summary>
		/// Reuses the condition node and only renames it Where, so its xsi:type and children stay
		/// as the condition rule built them.
		/// </summary>
		protected override Reduction CreateRule_Where_Where(List<Token> Tokens)
		{
			BaseContext result = Tokens[1].Data as BaseContext;
			result.Name = "Where";
			return result;
		}

		/// <summary>
		/// Passes the select expression through unchanged.
		/// </summary>
		protected override Reduction CreateRule_Selectexpr(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// Starts a path list. A single path is always wrapped in a Paths array of IdentifiedPath
		/// here.
		/// </summary>
		protected override Reduction CreateRule_Identifiedpathseq(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY);
            ComplexContext identifiedPathContext = Tokens[0].Data as ComplexContext;
            result.Reductions.Add(identifiedPathContext);
            return result;
		}

		/// <summary>
		/// Token 0 is the left path and token 2 is the rest of the list. If the rest is still a
		/// single IdentifiedPath, a new Paths array holds both. Otherwise the left path is put in
		/// front. For example, when token 2 has already reduced to Paths[b, c], inserting a gives
		/// Paths[a, b, c].
		/// </summary>
		protected override Reduction CreateRule_Identifiedpathseq_Comma(List<Token> Tokens)
		{
			ComplexContext identifiedPathContext = Tokens[2].Data as ComplexContext;
            ComplexContext result = Tokens[0].Data as ComplexContext;
            if (identifiedPathContext.Name == IDENTIFIED_PATH)
			{
				identifiedPathContext = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY)
				{
					Reductions =
					{
                        result,
                        identifiedPathContext
                    }
				};
			}
			else
			{
				identifiedPathContext.Reductions.Insert(0, result);
			}
			return identifiedPathContext;
		}

		/// <summary>
		/// Adds the alias from token 2 as a Name child at index 0, so it is serialized before the
		/// path's Identifier. The result is still a single IdentifiedPath.
		/// </summary>
		protected override Reduction CreateRule_Identifiedpathseq_As_Identifier(List<Token> Tokens)
		{
			ComplexContext identifiedPathContext = Tokens[0].Data as ComplexContext;
			identifiedPathContext.Reductions.Insert(0, new SimpleContext("Name", Tokens[2].Data.ToString()));
			return identifiedPathContext;
		}

		/// <summary>
		/// Like the comma rule, but the left path first gets its alias as a leading Name child. For
		/// example, with p AS x, q the result is Paths[p(Name x), q].
		/// </summary>
		protected override Reduction CreateRule_Identifiedpathseq_As_Identifier_Comma(List<Token> Tokens)
		{
			ComplexContext identifiedPathContext = Tokens[4].Data as ComplexContext;
			ComplexContext result = Tokens[0].Data as ComplexContext;
			result.Reductions.Insert(0, new SimpleContext("Name", Tokens[2].Data.ToString()));
			if (identifiedPathContext.Name == IDENTIFIED_PATH)
			{
				identifiedPathContext = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY)
				{
					Reductions =
					{
						result,
						identifiedPathContext
					}
				};
			}
			else
			{
				identifiedPathContext.Reductions.Insert(0, result);
			}
			return identifiedPathContext;
		}

		/// <summary>
		/// Passes the class expression from token 1 through unchanged.
		/// </summary>
		protected override Reduction CreateRule_From_From3(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// Appends the context from token 2, for example a contains part, as the last child of the
		/// class expression from token 1.
		/// </summary>
		protected override Reduction CreateRule_From_From2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
			result.Reductions.Add(Tokens[2].Data as BaseContext);
			return result;
		}

		/// <summary>
		/// Reuses the context from token 1, renaming it From and retyping it PrimitiveClassExpr.
		/// The children it already has are kept.
		/// </summary>
		protected override Reduction CreateRule_From_From(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
            result.Name = "From";
            result.Type = PRIMITIVE_CLASS_EXPR;
            return result;
		}

        /// <summary>
        /// ClassName holds the text of token 0 exactly as written, followed by the context from
        /// token 1.
        /// </summary>
        protected override Reduction CreateRule_Fromehr_Ehr(List<Token> Tokens)
        {
            return new ComplexContext("From", PRIMITIVE_CLASS_EXPR)
            {
                Reductions =
                {
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					Tokens[1].Data as BaseContext
				}
            };
        }

        /// <summary>
        /// ClassName and Identifier come from the text of tokens 0 and 1. The context from token 2
        /// is appended after them.
        /// </summary>
        protected override Reduction CreateRule_Fromehr_Ehr_Identifier(List<Token> Tokens)
        {
            return new ComplexContext("From", PRIMITIVE_CLASS_EXPR)
            {
                Reductions =
                {
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString()), 
					Tokens[2].Data as BaseContext
				}
            };
        }

        /// <summary>
        /// Same as the previous form, but there is no trailing context.
        /// </summary>
        protected override Reduction CreateRule_Fromehr_Ehr_Identifier2(List<Token> Tokens)
        {
            return new ComplexContext("From", PRIMITIVE_CLASS_EXPR)
            {
                Reductions =
                {
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString())
				}
            };
        }

		/// <summary>
		/// The comparison is made on upper-cased text, so and, And and AND all map to op_and.
		/// Symbols are unaffected by the upper-casing. Any other text throws
		/// InvalidOperationException, and that exception ends the reduction. There is no XOR case
		/// here: op_xor is written only by the class-expression XOR rule.
		/// </summary>
		private string GetOperatorEnum(string op)
		{
			string result;
			switch (op.ToUpper())
			{
				case "=":
					result = OPERATOR_EQUALS;
					break;
				case "!=":
					result = OPERATOR_NOT_EQUALS;
					break;
				case ">":
					result = OPERATOR_GREATER_THAN;
					break;
				case "<":
					result = OPERATOR_LESS_THAN;
					break;
				case ">=":
					result = OPERATOR_GREATER_THAN_EQUAL;
					break;
				case "<=":
					result = OPERATOR_LESS_THAN_EQUAL;
					break;
				case "AND":
					result = OPERATOR_AND;
					break;
				case "OR":
					result = OPERATOR_OR;
					break;
				case "MATCHES":
					result = OPERATOR_MATCHES;
					break;
				case "NOT":
					result = OPERATOR_NOT;
					break;
				case "EXISTS":
					result = OPERATOR_EXISTS;
					break;
				default:
					throw new InvalidOperationException("Invalid operator type '" + op + "'");
			}
			return result;
		}

		/// <summary>
		/// Passes the single child through unchanged.
		/// </summary>
		protected override Reduction CreateRule_Identifiedexpr(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		protected override Reduction CreateRule_Identifiedexpr2(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// Returns the expression inside the parentheses. Grouping shows in the XML only through
		/// how the nodes nest.
		/// </summary>
		protected override Reduction CreateRule_Identifiedexpr_Lparan_Rparan(List<Token> Tokens)
		{
			return Tokens[1].Data as ComplexContext;
			
		}

		/// <summary>
		/// Children are written in the order Type, LeftExpr, RightExpr. The two operand nodes are
		/// reused and renamed, so each keeps its own xsi:type, which tells whether it is a
		/// comparison or another boolean node.
		/// </summary>
		protected override Reduction CreateRule_Identifiedexprboolean_Or(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext(BOOLEAN_IDENTIFIED_EXPR, BINARY_BOOLEAN_IDENTIFIED_EXPR);
			// Token 1 is the operator keyword. It goes through GetOperatorEnum rather than being
			// fixed, so its text must map to a known code.
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[1].Data.ToString())));
			BaseContext leftExpr = Tokens[0].Data as BaseContext;
			leftExpr.Name = "LeftExpr";
			result.Reductions.Add(leftExpr);
			BaseContext rightExpr = Tokens[2].Data as BaseContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// Built like the OR rule. The operator code comes from the text of token 1.
		/// </summary>
		protected override Reduction CreateRule_Identifiedexprboolean_And(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext(BOOLEAN_IDENTIFIED_EXPR, BINARY_BOOLEAN_IDENTIFIED_EXPR);
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[1].Data.ToString())));
			BaseContext leftExpr = Tokens[0].Data as BaseContext;
			leftExpr.Name = "LeftExpr";
			result.Reductions.Add(leftExpr);
			BaseContext rightExpr = Tokens[2].Data as BaseContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(rightExpr);
			return result;
		}

		protected override Reduction CreateRule_Identifiedexprboolean_Xor(List<Token> Tokens)
		{
			throw new Exception("The method or operation is not implemented.");
		}

        /// <summary>
        /// Shared by the comparison rules. Tokens 0 and 2 are the operands and token 1 is the
        /// operator. For example, a = 5 gives Type op_eq, then LeftOperand a, then RightOperand
        /// with the value 5. Both operands are reused and renamed.
        /// </summary>
        private Reduction CreateIdentifiedEqualityExprContext(List<Token> Tokens)
        {
			ComplexContext result = new ComplexContext("IdentifiedExpr", "ComparableIdentifiedExpr");
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[1].Data.ToString())));
			BaseContext leftOperand = Tokens[0].Data as BaseContext;
			leftOperand.Name = "LeftOperand";
			result.Reductions.Add(leftOperand);
			BaseContext rightOperand = Tokens[2].Data as BaseContext;
			rightOperand.Name = "RightOperand";
			result.Reductions.Add(rightOperand);
			return result;
        }

		/// <summary>
		/// A path with only a name. The element name and its xsi:type are both IdentifiedPath.
		/// </summary>
		protected override Reduction CreateRule_Identifiedpath_Identifier(List<Token> Tokens)
		{
            return new ComplexContext(IDENTIFIED_PATH, IDENTIFIED_PATH)
			{
                Reductions = 
				{
					new SimpleContext(IDENTIFIER, Tokens[0].Data.ToString())
				}
			};
		}

		/// <summary>
		/// Identifier followed by the predicate context from token 1.
		/// </summary>
		protected override Reduction CreateRule_Identifiedpath_Identifier2(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext(IDENTIFIED_PATH, IDENTIFIED_PATH);
			result.Reductions.Add(new SimpleContext(IDENTIFIER, Tokens[0].Data.ToString()));
			BaseContext predicateExpr = Tokens[1].Data as BaseContext;
			result.Reductions.Add(predicateExpr);
			return result;
		}
        
		/// <summary>
		/// Token 2 holds the parts after the slash. A single IdentifiedAttribute is wrapped in a
		/// new, untyped PathParts node. A PathParts list is added as it is. Either way, the path
		/// has one PathParts child after its Identifier.
		/// </summary>
		protected override Reduction CreateRule_Identifiedpath_Identifier_Div(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext(IDENTIFIED_PATH, IDENTIFIED_PATH);
			result.Reductions.Add(new SimpleContext(IDENTIFIER, Tokens[0].Data.ToString()));
			ComplexContext parts = Tokens[2].Data as ComplexContext;
            if (parts.Name == IDENTIFIED_PATH_PART)
            {
                ComplexContext pathParts = new ComplexContext(IDENTIFIED_PATH_PARTS);
                result.Reductions.Add(pathParts);
                pathParts.Reductions.Add(parts);
            }else
            {
                result.Reductions.Add(parts);
            }
			return result;
		}

		/// <summary>
		/// Same as the previous rule, but the predicate from token 1 comes before the parts, which
		/// are now at token 3.
		/// </summary>
		protected override Reduction CreateRule_Identifiedpath_Identifier_Div2(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext(IDENTIFIED_PATH, IDENTIFIED_PATH);
			result.Reductions.Add(new SimpleContext(IDENTIFIER, Tokens[0].Data.ToString()));
			BaseContext predicate = Tokens[1].Data as BaseContext;
			result.Reductions.Add(predicate);
			ComplexContext parts = Tokens[3].Data as ComplexContext;
            if (parts.Name == IDENTIFIED_PATH_PART)
            {
                ComplexContext pathParts = new ComplexContext(IDENTIFIED_PATH_PARTS);
                result.Reductions.Add(pathParts);
                pathParts.Reductions.Add(parts);
            }else
            {
                result.Reductions.Add(parts);
            }
			return result;
		}

		/// <summary>
		/// Every leading and trailing single quote is removed, not just one on each side. For
		/// example, 'abc' becomes abc. The node is named RightOperand here, and the rule that takes
		/// it may rename it.
		/// </summary>
		protected override Reduction CreateRule_Operand_String(List<Token> Tokens)
		{
			string value=Tokens[0].Data.ToString();
            value = value.TrimStart('\'');
            value = value.TrimEnd('\'');
			return new ComplexContext("RightOperand", VALUE_IDENTIFIED_OPERAND)
			{
				Reductions =
				{
					new SimpleContext(OPERAND_DATA_TYPE, "string"),
					new SimpleContext(OPERAND_VALUE, value)
				}
			};
		}

		protected override Reduction CreateRule_Operand_Boolean(List<Token> Tokens)
		{
			// The text is lower-cased before the quotes are trimmed, so TRUE and True are both
			// written as true.
			string value=Tokens[0].Data.ToString().ToLower();
            value = value.TrimStart('\'');
            value = value.TrimEnd('\'');
            return new ComplexContext("RightOperand", VALUE_IDENTIFIED_OPERAND)
			{
				Reductions =
				{
					new SimpleContext(OPERAND_DATA_TYPE, "boolean"),
					new SimpleContext(OPERAND_VALUE, value)
				}
			};
		}

		/// <summary>
		/// The integer text is written exactly as matched. It is not parsed, so values out of any
		/// numeric range are passed through.
		/// </summary>
		protected override Reduction CreateRule_Operand_Integer(List<Token> Tokens)
		{
			return new ComplexContext("RightOperand", VALUE_IDENTIFIED_OPERAND)
			{
				Reductions =
				{
					new SimpleContext(OPERAND_DATA_TYPE, "integer"),
					new SimpleContext(OPERAND_VALUE, Tokens[0].Data.ToString())
				}
			};
		}

		/// <summary>
		/// The float text is written exactly as matched, without parsing or reformatting.
		/// </summary>
		protected override Reduction CreateRule_Operand_Float(List<Token> Tokens)
		{
			return new ComplexContext("RightOperand", VALUE_IDENTIFIED_OPERAND)
			{
				Reductions =
				{
					new SimpleContext(OPERAND_DATA_TYPE, "float"),
					new SimpleContext(OPERAND_VALUE, Tokens[0].Data.ToString())
				}
			};
		}
		protected override Reduction CreateRule_Operand_Date(List<Token> Tokens)
		{
			// Quotes are stripped the same way as for strings, and the date text itself is not
			// checked or reformatted.
			string value = Tokens[0].Data.ToString();
            value = value.TrimStart('\'');
            value = value.TrimEnd('\'');
            return new ComplexContext("RightOperand", VALUE_IDENTIFIED_OPERAND)
			{
				Reductions =
				{
					new SimpleContext(OPERAND_DATA_TYPE, "date"),
					new SimpleContext(OPERAND_VALUE, value)
				}
			};
		}

		protected override Reduction CreateRule_Operand_Parameter(List<Token> Tokens)
		{
			// Removes every leading $. For example, $p becomes p. The ParameterPredicateOperand
			// type is what the comparison rules check so they do not retype this node as a value
			// operand.
			string value = Tokens[0].Data.ToString();
			value = value.TrimStart('$');

			return new ComplexContext("RightOperand", "ParameterPredicateOperand")
			{
				Reductions =
				{
					new SimpleContext("Name", value)
				}
			};
		}

		/// <summary>
		/// Passes a single path part through unchanged.
		/// </summary>
		protected override Reduction CreateRule_Objectpath(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// Token 0 is the part before the slash and token 2 is what follows it. If token 2 is a
		/// single IdentifiedAttribute, a new PathParts holds both. Otherwise token 0 goes in front
		/// of the existing list. For a/b/c, b/c becomes PathParts[b, c], and then a is inserted to
		/// give PathParts[a, b, c].
		/// </summary>
		protected override Reduction CreateRule_Objectpath_Div(List<Token> Tokens)
		{
			ComplexContext result = Tokens[2].Data as ComplexContext;
            if (result.Name == IDENTIFIED_PATH_PART)
            {
                return new ComplexContext(IDENTIFIED_PATH_PARTS)
                {
					Reductions =
					{
						Tokens[0].Data as BaseContext,
						Tokens[2].Data as BaseContext
					}
                };
            }else
            {
                result.Reductions.Insert(0, Tokens[0].Data as BaseContext);
            return result;
            }
		}

		/// <summary>
		/// One path step, named IdentifiedAttribute, with its Name child taken from the identifier
		/// text.
		/// </summary>
		protected override Reduction CreateRule_Pathpart_Identifier(List<Token> Tokens)
		{
			string identifier = Tokens[0].Data.ToString();
			ComplexContext result = new ComplexContext(IDENTIFIED_PATH_PART);
			BaseContext identifierContext = new SimpleContext("Name", identifier);
			result.Reductions.Add(identifierContext);
			return result;
		}

		/// <summary>
		/// A path step with its predicate from token 1 after the Name child.
		/// </summary>
		protected override Reduction CreateRule_Pathpart_Identifier2(List<Token> Tokens)
		{
			string identifier = Tokens[0].Data.ToString();
            ComplexContext result = new ComplexContext(IDENTIFIED_PATH_PART);
			BaseContext identifierContext = new SimpleContext("Name", identifier);
			result.Reductions.Add(identifierContext);
			BaseContext predicateContext = Tokens[1].Data as BaseContext;
			result.Reductions.Add(predicateContext);
			return result;
		}

		/// <summary>
		/// Wraps the class expression from token 1 in an untyped Contains element.
		/// </summary>
		protected override Reduction CreateRule_Containsexpr_Contains(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Contains");
			result.Reductions.Add(Tokens[1].Data as BaseContext);
			return result;
		}

		protected override Reduction CreateRule_Fromexpr(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// Appends the second child, for example a contains part, to the class expression from
		/// token 0.
		/// </summary>
		protected override Reduction CreateRule_Fromexpr2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			result.Reductions.Add(Tokens[1].Data as BaseContext);
			return result;
		}

		

		protected override Reduction CreateRule_Containsexpression(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		protected override Reduction CreateRule_Containsexpression2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// Returns the expression inside the parentheses.
		/// </summary>
		protected override Reduction CreateRule_Containsexpression_Lparan_Rparan(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// The operator code is fixed to op_or and does not come from the token text. The two
		/// operands are reused and renamed LeftExpr and RightExpr, and they are added after Type.
		/// </summary>
		protected override Reduction CreateRule_Containexpressionboolean_Or(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext(CLASS_EXPR, "BooleanClassExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_OR));
			ComplexContext leftExpr = Tokens[0].Data as ComplexContext;
			leftExpr.Name = "LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// Same shape with op_and.
		/// </summary>
		protected override Reduction CreateRule_Containexpressionboolean_And(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext(CLASS_EXPR, "BooleanClassExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_AND));
			ComplexContext leftExpr= Tokens[0].Data as ComplexContext;
			leftExpr.Name="LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
            rightExpr.Name = "RightExpr";
            result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// Same shape with op_xor. This is the only place where that code is written.
		/// </summary>
		protected override Reduction CreateRule_Containexpressionboolean_Xor(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext(CLASS_EXPR, "BooleanClassExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_XOR));
			ComplexContext leftExpr = Tokens[0].Data as ComplexContext;
			leftExpr.Name = "LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
			rightExpr.Name="RightExpr";
			result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}

		protected override Reduction CreateRule_Classexpr(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// The class expression between the parentheses, at index 1, is passed on.
		/// </summary>
		protected override Reduction CreateRule_Classexpr_Lparan_Rparan(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// Appends the identifier text from token 1 as an Identifier child of the class expression
		/// from token 0.
		/// </summary>
		protected override Reduction CreateRule_Simpleclassexpr(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			result.Reductions.Add(new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString()));
			return result;
		}

		protected override Reduction CreateRule_Simpleclassexpr2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		protected override Reduction CreateRule_Simpleclassexpr3(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
            return result;
        }
        
		/// <summary>
		/// Class name only. The text of token 0 is written exactly as matched.
		/// </summary>
		protected override Reduction CreateRule_Versionedclassexpr_Versioned_object(List<Token> Tokens)
		{
            return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString())
				}
			};
		}

		/// <summary>
		/// Class name followed by the identifier from token 1.
		/// </summary>
		protected override Reduction CreateRule_Versionedclassexpr_Versioned_object_Identifier(List<Token> Tokens)
		{
            return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString())
				}
			};
		}

		/// <summary>
		/// Class name followed by the context from token 1, for example a version predicate.
		/// </summary>
		protected override Reduction CreateRule_Versionedclassexpr_Versioned_object2(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					Tokens[1].Data as BaseContext
				}
			};
		}

		protected override Reduction CreateRule_Versionedclassexpr_Versioned_object_Identifier2(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString()), 
					Tokens[2].Data as BaseContext
				}
			};
		}

		/// <summary>
		/// The version rules build the same PrimitiveClassExpr shape as the versioned-object rules.
		/// Only the grammar rule that reached them differs.
		/// </summary>
		protected override Reduction CreateRule_Versionclassexpr_Version(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString())
				}
			};
		}

		protected override Reduction CreateRule_Versionclassexpr_Version_Identifier(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString())
				}
			};
		}

		protected override Reduction CreateRule_Versionclassexpr_Version2(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					Tokens[1].Data as BaseContext
				}
			};
		}

		protected override Reduction CreateRule_Versionclassexpr_Version_Identifier2(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString()), 
					Tokens[2].Data as BaseContext
				}
			};
		}

		/// <summary>
		/// Produces the same output as CreateRule_Versionclassexpr_Version2.
		/// </summary>
		protected override Reduction CreateRule_Versionclassexpr_Version3(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					Tokens[1].Data as BaseContext
				}
			};
		}

		protected override Reduction CreateRule_Versionclassexpr_Version_Identifier3(List<Token> Tokens)
		{
			return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString()), 
					Tokens[2].Data as BaseContext
				}
			};
		}

		/// <summary>
		/// Returns the version predicate built from the options inside the brackets.
		/// </summary>
		protected override Reduction CreateRule_Versionpredicate_Lbracket_Rbracket(List<Token> Tokens)
		{
            ComplexContext result = Tokens[1].Data as ComplexContext;
            return result;
		}

		/// <summary>
		/// A VersionPredicateExpression with a Value child that holds the keyword text of token 0
		/// exactly as written.
		/// </summary>
		protected override Reduction CreateRule_Versionpredicateoptions_Latest_version(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext("Predicate", VERSION_PREDICATE);
            BaseContext value = new SimpleContext("Value", Tokens[0].Data.ToString());
            result.Reductions.Add(value);
			return result;
		}

		protected override Reduction CreateRule_Versionpredicateoptions_All_versions(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext("Predicate", VERSION_PREDICATE);
            // The child here is named Value, as in the latest-version rule.
            BaseContext value = new SimpleContext("Value", Tokens[0].Data.ToString());
            result.Reductions.Add(value);
			return result;
		}

		protected override Reduction CreateRule_Identifiedoperand(List<Token> Tokens)
		{
            return Tokens[0].Data as ComplexContext;
		}

		protected override Reduction CreateRule_Identifiedoperand2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		protected override Reduction CreateRule_Predicateoperand(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// A class expression with a name only.
		/// </summary>
		protected override Reduction CreateRule_Simpleclassexpr_Identifier(List<Token> Tokens)
		{
            return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
			{
				Reductions =
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString())
				}
			};
		}

        /// <summary>
        /// Class name followed by the archetype predicate from token 1.
        /// </summary>
        protected override Reduction CreateRule_Archetypedclassexpr_Identifier(List<Token> Tokens)
        {
            return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
            {
                Reductions = 
				{
					new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()), 
					Tokens[1].Data as BaseContext
				}
            };
        }

		/// <summary>
		/// Appends the context from token 1 as the last child of the class expression from token 0.
		/// </summary>
		protected override Reduction CreateRule_Classexpr2(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			result.Reductions.Add(Tokens[1].Data as BaseContext);
			return result;
		}

		protected override Reduction CreateRule_Predicate(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// Token 1 is the id inside the brackets. The shared builder chooses between an equality
		/// and a pattern match.
		/// </summary>
		protected override Reduction CreateRule_Archetypepredicate_Lbracket_Archetypeid_Rbracket(List<Token> Tokens)
		{
			return CreateArchetypeNodePredicateContext(Tokens);
		}

        /// <summary>
        /// The operator is always op_eq. The left side is a fixed path with one attribute,
        /// archetype_node_id, and the right side is a parameter whose name has its leading $
        /// removed. For example, [$p] compares archetype_node_id with parameter p.
        /// </summary>
        protected override Reduction CreateRule_Archetypepredicate_Lbracket_Parameter_Rbracket(List<Token> Tokens)
        {
            ComplexContext result = new ComplexContext("Predicate", "ArchetypeNodePredicate");
            BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_EQUALS);
            result.Reductions.Add(typeAttribute);

            ComplexContext leftExpr = new ComplexContext("LeftExpr");
            result.Reductions.Add(leftExpr);
            ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
            leftExpr.Reductions.Add(partsContext);
            ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
            partsContext.Reductions.Add(attributeContext);
            BaseContext nameAttribute = new SimpleContext("Name", "archetype_node_id");
            attributeContext.Reductions.Add(nameAttribute);

            ComplexContext rightExpr = new ComplexContext("RightExpr", "ParameterPredicateOperand");
            rightExpr.Reductions.Add(new SimpleContext("Name", Tokens[1].Data.ToString().TrimStart('$')));
            result.Reductions.Add(rightExpr);
            return result;
        }

		protected Reduction CreateArchetypeNodePredicateContext(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "ArchetypeNodePredicate");
			string value = Tokens[1].Data.ToString();
			string op=OPERATOR_EQUALS;
			if (value.StartsWith("{/") && value.EndsWith("/}"))
			{
				op = OPERATOR_MATCHES;
			}
			BaseContext typeAttribute = new SimpleContext("Type", op);
			result.Reductions.Add(typeAttribute);

			ComplexContext leftExpr = new ComplexContext("LeftExpr");
			result.Reductions.Add(leftExpr);
			ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
			leftExpr.Reductions.Add(partsContext);
			ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
			partsContext.Reductions.Add(attributeContext);
			BaseContext nameAttribute = new SimpleContext("Name", "archetype_node_id");
			attributeContext.Reductions.Add(nameAttribute);

			// The right side always gets a string DataType. It then gets either DataValue or
			// Pattern, depending on the operator chosen above.
			ComplexContext rightExpr = new ComplexContext("RightExpr", "ValuePredicateOperand");
			rightExpr.Reductions.Add(new SimpleContext(OPERAND_DATA_TYPE, "string"));
			if (op == OPERATOR_NOT_EQUALS || op == OPERATOR_EQUALS)
			{
				rightExpr.Reductions.Add(new SimpleContext(OPERAND_VALUE, value));
			}else if (op == OPERATOR_MATCHES)
			{
				rightExpr.Reductions.Add(new SimpleContext("Pattern", GetPatternValue(value)));
			}
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// Returns the predicate inside the brackets.
		/// </summary>
		protected override Reduction CreateRule_Standardpredicate_Lbracket_Rbracket(List<Token> Tokens)
		{
			ComplexContext result = Tokens[1].Data as ComplexContext;
			return result;
		}

		/// <summary>
		/// The test here is the reverse of the Select rule's test: any node that is not a single
		/// IdentifiedPath is added directly, and only a single path is wrapped in a new Paths
		/// array.
		/// </summary>
		protected override Reduction CreateRule_Orderby_Orderby(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("OrderBy", IDENTIFIED_PATH_EXPR_SEQ);
			ComplexContext identifiedPathSeqContext = Tokens[1].Data as ComplexContext;
			if (identifiedPathSeqContext.Name != IDENTIFIED_PATH)
			{
				result.Reductions.Add(identifiedPathSeqContext);
			}else
			{
				ComplexContext paths = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY);
				result.Reductions.Add(paths);
                paths.Reductions.Add(identifiedPathSeqContext);
			}
			return result;
		}
		
		protected override Reduction CreateRule_Orderbyseq(List<Token> Tokens)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Token 2 is the rest of the list. If it is already a list, token 0 is put in front. If it
		/// is a single path, a new Paths array holds token 0 and then token 2.
		/// </summary>
		protected override Reduction CreateRule_Orderbyseq_Comma(List<Token> Tokens)
		{
			ComplexContext result= Tokens[2].Data as ComplexContext;
			if (result.Name != IDENTIFIED_PATH)
			{
				result.Reductions.Insert(0, Tokens[0].Data as BaseContext);
                
			}
			else
			{
                ComplexContext paths = new ComplexContext(IDENTIFIED_PATHS, IDENTIFIED_PATH_ARRAY);
				paths.Reductions.Add(Tokens[0].Data as BaseContext);
				paths.Reductions.Add(result);
                result=paths;
            }
			return result;
		}

		/// <summary>
		/// Every ordering form returns only the path at token 0. No ascending or descending marker
		/// is written to the XML.
		/// </summary>
		protected override Reduction CreateRule_Orderbyexpr(List<Token> Tokens)
		{
            return CreateOrderIdentifiedContext(Tokens);
		}

		protected override Reduction CreateRule_Orderbyexpr_Descending(List<Token> Tokens)
		{
            return CreateOrderIdentifiedContext(Tokens);
        }

		protected override Reduction CreateRule_Orderbyexpr_Ascending(List<Token> Tokens)
		{
            return CreateOrderIdentifiedContext(Tokens);
        }

        /// <summary>
        /// Shared by the ordering rules. It returns the path context at token 0 unchanged.
        /// </summary>
        protected Reduction CreateOrderIdentifiedContext(List<Token> Tokens)
        {
            ComplexContext result = Tokens[0].Data as ComplexContext;
            return result;
        }

		protected override Reduction CreateRule_Orderbyexpr_Desc(List<Token> Tokens)
		{
			return CreateOrderIdentifiedContext(Tokens);
		}

		protected override Reduction CreateRule_Orderbyexpr_Asc(List<Token> Tokens)
		{
			return CreateOrderIdentifiedContext(Tokens);
		}

        /// <summary>
        /// NOT maps to op_not through GetOperatorEnum. The operand is reused and renamed
        /// Expression, so its xsi:type is kept.
        /// </summary>
        protected override Reduction CreateRule_Identifiedexprboolean_Not(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext(BOOLEAN_IDENTIFIED_EXPR, UNARY_BOOLEAN_IDENTIFIED_EXPR);
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[0].Data.ToString())));
			ComplexContext exp = Tokens[1].Data as ComplexContext;
			exp.Name = "Expression";
            result.Reductions.Add(exp);
            return result;
		}

		/// <summary>
		/// Parenthesised form. The operand is at token 2 because token 1 is the opening
		/// parenthesis.
		/// </summary>
		protected override Reduction CreateRule_Identifiedexprboolean_Not_Lparan_Rparan(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext(BOOLEAN_IDENTIFIED_EXPR, UNARY_BOOLEAN_IDENTIFIED_EXPR);
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[0].Data.ToString())));
			BaseContext exp = Tokens[2].Data as BaseContext;
			exp.Name = "Expression";
			result.Reductions.Add(exp);
			return result;
		}

		/// <summary>
		/// Token 0 is the EXISTS keyword, which maps to op_exists. The path from token 1 is renamed
		/// IdentifiedPath, even when it arrived under another name.
		/// </summary>
		protected override Reduction CreateRule_Identifiedequality_Exists(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("IdentifiedExpr", UNARY_IDENTIFIED_EXPR);
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[0].Data.ToString())));
			BaseContext path = Tokens[1].Data as BaseContext;
			path.Name = IDENTIFIED_PATH;
			result.Reductions.Add(path);
			return result;
		}

		/// <summary>
		/// The comparison operator sits at token 1, which is the layout the shared builder expects.
		/// </summary>
		protected override Reduction CreateRule_Identifiedequality_Comparableoperator(List<Token> Tokens)
		{
			return CreateIdentifiedEqualityExprContext(Tokens);
		}
		
		protected override Reduction CreateRule_Nodepredicate_Lbracket_Rbracket(List<Token> Tokens)
		{
			return Tokens[1].Data as ComplexContext;
		}

		protected override Reduction CreateRule_Nodepredicateor(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// An OR of two node predicates, with a fixed op_or. Both sides are reused and renamed
		/// LeftExpr and RightExpr.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicateor_Or(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_OR));
			ComplexContext leftExpr = Tokens[0].Data as ComplexContext;
			leftExpr.Name = "LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}

		protected override Reduction CreateRule_Nodepredicateand(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// Same shape with op_and.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicateand_And(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_AND));
			ComplexContext leftExpr = Tokens[0].Data as ComplexContext;
			leftExpr.Name = "LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}
		
		/// <summary>
		/// Reshapes the left path into PathParts of PredicateAttribute. With more than one child,
		/// every child must be a ComplexContext and is renamed, and the node itself becomes the
		/// PathParts. With exactly one child, a new PathParts is made. With none, an exception is
		/// thrown. For example, a/b gives PathParts[PredicateAttribute a, PredicateAttribute b].
		/// </summary>
		protected override Reduction CreateRule_Nodepredicatecomparable_Comparableoperator(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "ComparablePredicateExpr");
            string op= GetOperatorEnum(Tokens[1].Data.ToString());
			SimpleContext typeAttribute = new SimpleContext("Type", op);
			result.Reductions.Add(typeAttribute);
            ComplexContext leftExpr = new ComplexContext("LeftExpr", "PathPredicateOperand");
			result.Reductions.Add(leftExpr);
			ComplexContext leftPredicateOperand = Tokens[0].Data as ComplexContext;
			// The left operand is retyped and renamed before its children are counted, so even in
			// the single-child case, where a new PathParts is added to LeftExpr, this node has
			// already been changed.
			leftPredicateOperand.Type = PREDICATE_ATTRIBUTE_ARRAY;
			leftPredicateOperand.Name = "PathParts";
            if(leftPredicateOperand.Reductions.Count>1)
            {
                foreach (Reduction eachReduction in leftPredicateOperand.Reductions)
                {
                    ComplexContext complexContext=eachReduction as ComplexContext;
                    if (complexContext == null)
                    {
                        throw new Exception("eachReduction must not be null.");
                    }
                    complexContext.Name = PREDICATE_ATTRIBUTE;
                }
				leftExpr.Reductions.Add(leftPredicateOperand);
			}else if (leftPredicateOperand.Reductions.Count == 1)
			{
                ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
                leftExpr.Reductions.Add(partsContext);
                // A simple leaf, such as a bare Name, is wrapped in a new PredicateAttribute. A
                // complex child is renamed PredicateAttribute and moved across as it is.
                SimpleContext simpleContext = leftPredicateOperand.Reductions[0] as SimpleContext;
                if (simpleContext != null)
                {
                    ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
                    attributeContext.Reductions.Add(simpleContext);
                    partsContext.Reductions.Add(attributeContext);
                }
                else
                {
                    ComplexContext complexContext = leftPredicateOperand.Reductions[0] as ComplexContext;
                    if (complexContext == null)
                    {
                        throw new Exception("complexContext must not be null.");
                    }
                    complexContext.Name = PREDICATE_ATTRIBUTE;
                    partsContext.Reductions.Add(complexContext);
                }
			}
            else
            {
                throw new Exception("leftPredicateOperand.Reductions.Count must not be zero.");
            }
			{
				// Any right operand that is not a parameter is retyped ValuePredicateOperand. For
				// example, an integer literal of type ValueIdentifiedOperand becomes
				// ValuePredicateOperand and keeps its DataType and DataValue children.
				ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
				rightExpr.Name = "RightExpr";
				if (rightExpr.Type != "ParameterPredicateOperand")
				{
					rightExpr.Type = "ValuePredicateOperand";
				}
				result.Reductions.Add(rightExpr);
				return result;
			}
		}

		/// <summary>
		/// A node id written alone becomes a single node predicate, built from the token itself.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicatecomparable_Nodeid(List<Token> Tokens)
		{
			return CreateArchetypeNodePredicateContext(Tokens[0]);
		}

		/// <summary>
		/// For [id, 'x'], builds an AND with the node predicate as LeftExpr and a name/value
		/// comparison against x as RightExpr.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicatecomparable_Nodeid_Comma_String(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_AND);
			result.Reductions.Add(typeAttribute);
			ComplexContext leftExpr = CreateArchetypeNodePredicateContext(Tokens[0]) as ComplexContext;
            leftExpr.Name = "LeftExpr";
			result.Reductions.Add(leftExpr);
			ComplexContext rightExpr = CreateArchetypeNodePredicateNameValueContext(Tokens[2]) as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// Same logic as the list-based builder, except that it reads the id text directly from the
		/// given token instead of from index 1 of a list.
		/// </summary>
		private Reduction CreateArchetypeNodePredicateContext(Token token)
		{
			string value = token.Data.ToString();
			ComplexContext result = new ComplexContext("Predicate", "ArchetypeNodePredicate");
			string op = OPERATOR_EQUALS;
			// A value counts as a pattern only when it has both the {/ prefix and the /} suffix.
			// Otherwise it is compared for equality.
			if (value.StartsWith("{/") && value.EndsWith("/}"))
			{
				op = OPERATOR_MATCHES;
			}
			BaseContext typeAttribute = new SimpleContext("Type", op);
			result.Reductions.Add(typeAttribute);

			ComplexContext leftExpr = new ComplexContext("LeftExpr");
			result.Reductions.Add(leftExpr);
			ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
			leftExpr.Reductions.Add(partsContext);
			ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
			partsContext.Reductions.Add(attributeContext);
			BaseContext nameAttribute = new SimpleContext("Name", "archetype_node_id");
			attributeContext.Reductions.Add(nameAttribute);

			ComplexContext rightExpr = new ComplexContext("RightExpr", "ValuePredicateOperand");
			rightExpr.Reductions.Add(new SimpleContext(OPERAND_DATA_TYPE, "string"));
			if (op == OPERATOR_NOT_EQUALS || op == OPERATOR_EQUALS)
			{
				rightExpr.Reductions.Add(new SimpleContext(OPERAND_VALUE, value));
			}
			else if (op == OPERATOR_MATCHES)
			{
				rightExpr.Reductions.Add(new SimpleContext("Pattern", GetPatternValue(value)));
			}
			result.Reductions.Add(rightExpr);
			return result;
		}

		private Reduction CreateShortcutNameValuePredicateContext(Token token)
		{
            ComplexContext result = new ComplexContext("Predicate", "ComparablePredicateExpr");
			BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_EQUALS);
			result.Reductions.Add(typeAttribute);

			ComplexContext leftExpr = new ComplexContext("LeftExpr");
			result.Reductions.Add(leftExpr);
			ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
			leftExpr.Reductions.Add(partsContext);
			ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
			partsContext.Reductions.Add(attributeContext);
			BaseContext nameAttribute = new SimpleContext("Name", "name");
			BaseContext valueAttribute = new SimpleContext("Name", "value");
            attributeContext.Reductions.Add(nameAttribute);
            attributeContext.Reductions.Add(valueAttribute);

            ComplexContext rightExpr = new ComplexContext("RightExpr", "ValuePredicateOperand");
            rightExpr.Reductions.Add(new SimpleContext(OPERAND_DATA_TYPE, "string"));
            rightExpr.Reductions.Add(new SimpleContext(OPERAND_VALUE, token.Data.ToString()));
            result.Reductions.Add(rightExpr);
            return result;  
		}
        
		/// <summary>
		/// The left path has two PredicateAttribute steps, name then value, in that order. The
		/// right side is a string whose leading and trailing quotes have been stripped. For
		/// example, 'x' gives DataValue x.
		/// </summary>
		private Reduction CreateArchetypeNodePredicateNameValueContext(Token token)
		{
            ComplexContext result = new ComplexContext("Predicate", "ComparablePredicateExpr");
			BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_EQUALS);
			result.Reductions.Add(typeAttribute);

			ComplexContext leftExpr = new ComplexContext("LeftExpr", "PathPredicateOperand");
			result.Reductions.Add(leftExpr);
			ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
			leftExpr.Reductions.Add(partsContext);
			ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
			partsContext.Reductions.Add(attributeContext);
			BaseContext nameAttribute = new SimpleContext("Name", "name");
            attributeContext.Reductions.Add(nameAttribute);
			// Each step gets its own PredicateAttribute so that name and value serialize as two
			// path steps.
			ComplexContext attributeContext2 = new ComplexContext(PREDICATE_ATTRIBUTE);
			BaseContext valueAttribute = new SimpleContext("Name", "value");
			attributeContext2.Reductions.Add(valueAttribute);
			partsContext.Reductions.Add(attributeContext2);

			ComplexContext rightExpr = new ComplexContext("RightExpr", "ValuePredicateOperand");
			rightExpr.Reductions.Add(new SimpleContext(OPERAND_DATA_TYPE, "string"));
			string value = token.Data.ToString();
			value = value.TrimStart('\'');
			value = value.TrimEnd('\'');

			rightExpr.Reductions.Add(new SimpleContext(OPERAND_VALUE, value));
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// The node predicate is wrapped in a new LeftExpr rather than renamed, so it keeps its
		/// Predicate name inside. The parameter part is a ParameterPredicateOperand named
		/// RightOperand, holding the name without its leading $.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicatecomparable_Nodeid_Comma_Parameter(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_AND);
			result.Reductions.Add(typeAttribute);
			ComplexContext nodeContext = CreateArchetypeNodePredicateContext(Tokens[0]) as ComplexContext;
			ComplexContext leftExpr = new ComplexContext("LeftExpr");
			leftExpr.Reductions.Add(nodeContext);
            result.Reductions.Add(leftExpr);
			
			string param= Tokens[2].Data.ToString();
            param = param.TrimStart('$');
			ComplexContext rightExpr = new ComplexContext("RightOperand", "ParameterPredicateOperand");
			rightExpr.Reductions.Add(new SimpleContext("Name", param));
			result.Reductions.Add(rightExpr);
			return result;
		}

		protected override Reduction CreateRule_Predicateexpr(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		protected override Reduction CreateRule_Predicateor(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// An OR of two predicates, with a fixed op_or. Both operands are reused and renamed.
		/// </summary>
		protected override Reduction CreateRule_Predicateor_Or(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_OR));
			ComplexContext leftExpr = Tokens[0].Data as ComplexContext;
			leftExpr.Name = "LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}

		protected override Reduction CreateRule_Predicateand(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// Same shape with op_and.
		/// </summary>
		protected override Reduction CreateRule_Predicateand_And(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			result.Reductions.Add(new SimpleContext("Type", OPERATOR_AND));
			ComplexContext leftExpr = Tokens[0].Data as ComplexContext;
			leftExpr.Name = "LeftExpr";
			ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(leftExpr);
			result.Reductions.Add(rightExpr);
			return result;
		}

		/// <summary>
		/// The handling of the left operand depends on its Name. A single IdentifiedAttribute is
		/// renamed PredicateAttribute and wrapped in a new PathParts. An existing PathParts gets
		/// the array type if it has none, and every child is renamed. A PredicateAttribute is used
		/// as it is. Any other name throws InvalidDataException with that name in the message.
		/// </summary>
		protected override Reduction CreateRule_Predicateequality_Comparableoperator(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "ComparablePredicateExpr");
            string op = GetOperatorEnum(Tokens[1].Data.ToString());
            SimpleContext typeAttribute = new SimpleContext("Type", op);
			result.Reductions.Add(typeAttribute);
			ComplexContext leftExpr = new ComplexContext("LeftExpr", "PathPredicateOperand");
			result.Reductions.Add(leftExpr);
			ComplexContext leftPredicateOperand = Tokens[0].Data as ComplexContext;

			if (leftPredicateOperand.Name == IDENTIFIED_PATH_PART)
			{
				ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
				leftExpr.Reductions.Add(partsContext);
				leftPredicateOperand.Name = PREDICATE_ATTRIBUTE;
				partsContext.Reductions.Add(leftPredicateOperand);
			}else if (leftPredicateOperand.Name == IDENTIFIED_PATH_PARTS)
			{
				// An existing type is kept. Only a PathParts node without a type, such as one
				// built by an object-path rule, gets ArrayOfPredicateAttribute.
				if (leftPredicateOperand.Type==null)
				{
					leftPredicateOperand.Type=PREDICATE_ATTRIBUTE_ARRAY;
				}
				foreach (BaseContext eachReduction in leftPredicateOperand.Reductions)
				{
					if (eachReduction.Name != PREDICATE_ATTRIBUTE)
					{
						eachReduction.Name = PREDICATE_ATTRIBUTE;
					}
				}
				leftExpr.Reductions.Add(leftPredicateOperand);
			}else if (leftPredicateOperand.Name==PREDICATE_ATTRIBUTE)
			{
                leftExpr.Reductions.Add(leftPredicateOperand);
            }else
			{
				throw new System.IO.InvalidDataException("Left predicate operand name is not supported: "+leftPredicateOperand.Name);
			}
			{
				// As in the node-predicate comparison, any right operand that is not a parameter
				// becomes a ValuePredicateOperand.
				ComplexContext rightExpr = Tokens[2].Data as ComplexContext;
				rightExpr.Name = "RightExpr";
				if (rightExpr.Type != "ParameterPredicateOperand")
				{
					rightExpr.Type = "ValuePredicateOperand";
				}
				result.Reductions.Add(rightExpr);
				return result;
			}
		}

        /// <summary>
        /// A class expression with a class name and an identifier.
        /// </summary>
        protected override Reduction CreateRule_Simpleclassexpr_Identifier_Identifier(List<Token> Tokens)
        {
            return new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR)
            {
                Reductions = 
                {
                    new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()),
                    new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString())
                }
            };
        }

		/// <summary>
		/// A class name, an identifier and the predicate context from token 2, in that order.
		/// </summary>
		protected override Reduction CreateRule_Archetypedclassexpr_Identifier_Identifier(List<Token> Tokens)
		{
            ComplexContext result = new ComplexContext(CLASS_EXPR, PRIMITIVE_CLASS_EXPR);
			result.Reductions.Add(new SimpleContext(CLASS_NAME, Tokens[0].Data.ToString()));
			result.Reductions.Add(new SimpleContext(IDENTIFIER, Tokens[1].Data.ToString()));
            ComplexContext predicate=Tokens[2].Data as ComplexContext;
            result.Reductions.Add(predicate);
            return result;
        }

		/// <summary>
		/// Starts a value list. An operand still named RightOperand takes its Type as its element
		/// name, so a string literal becomes a ValueIdentifiedOperand element inside a List of type
		/// ValueListOperand.
		/// </summary>
		protected override Reduction CreateRule_Valuelistitems(List<Token> Tokens)
		{
			ComplexContext result = Tokens[0].Data as ComplexContext;
			ComplexContext valueList = new ComplexContext("List", VALUE_LIST_OPERAND);
			if (result.Name == "RightOperand")
			{
				result.Name = result.Type;
			}
			valueList.Reductions.Add(result);
			return valueList;
		}

		/// <summary>
		/// Token 2 is either the rest of the list or a single value. A single value gets a new List
		/// and is renamed to its type. Token 0 is then renamed the same way and put in front. For
		/// 1, 2, 3 the result is List[1, 2, 3].
		/// </summary>
		protected override Reduction CreateRule_Valuelistitems_Comma(List<Token> Tokens)
		{
			ComplexContext result = Tokens[2].Data as ComplexContext;
			if (result.Name != "List")
			{
				result = new ComplexContext("List", VALUE_LIST_OPERAND);
				ComplexContext valueContext = Tokens[2].Data as ComplexContext;
				if (valueContext.Name == "RightOperand")
				{
					valueContext.Name = valueContext.Type;
				}
				result.Reductions.Add(Tokens[2].Data as ComplexContext);
			}
			ComplexContext exp = Tokens[0].Data as ComplexContext;
			if (exp.Name == "RightOperand")
			{
				exp.Name = exp.Type;
			}
			result.Reductions.Insert(0, exp);
			return result;
		}

		/// <summary>
		/// The URI text inside the braces is stored as a Value leaf of a UriOperand. SimpleContext
		/// escapes it when it is serialized.
		/// </summary>
		protected override Reduction CreateRule_Uri_Lbrace_Urivalue_Rbrace(List<Token> Tokens)
		{
			string uri = Tokens[1].Data.ToString();
			return new ComplexContext("RightOperand", "UriOperand")
			{
				Reductions =
				{
					new SimpleContext("Value", uri)
				}
			};
		}

		protected override Reduction CreateRule_Matchesoperand(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

		/// <summary>
		/// Same UriOperand shape, built from a bare URI value at token 0.
		/// </summary>
		protected override Reduction CreateRule_Matchesoperand_Urivalue(List<Token> Tokens)
		{
			string uri = Tokens[0].Data.ToString();
			return new ComplexContext("RightOperand", "UriOperand")
			{
				Reductions =
				{
					new SimpleContext("Value", uri)
				}
			};
		}

		/// <summary>
		/// The right operand at token 3 is normalised into a RightOperand. A value list is wrapped,
		/// and its own type is cleared so xsi:type appears only on the wrapper. A single literal is
		/// renamed to its type and placed in a new List. Any other operand, for example a URI, is
		/// renamed RightOperand and added as it is.
		/// </summary>
		protected override Reduction CreateRule_Identifiedequality_Matches_Lbrace_Rbrace(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("IdentifiedExpr", "ComparableIdentifiedExpr");
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[1].Data.ToString())));
			BaseContext leftOperand = Tokens[0].Data as BaseContext;
			leftOperand.Name = "LeftOperand";
			result.Reductions.Add(leftOperand);
			BaseContext rightOperand = Tokens[3].Data as BaseContext;
			if (rightOperand.Type == VALUE_LIST_OPERAND)
			{
				if (rightOperand.Name != "List")
				{
					rightOperand.Name = "List";
				}
				ComplexContext predicateOperand = new ComplexContext("RightOperand", rightOperand.Type);
				// Clearing the type makes the List element serialize without an xsi:type
				// attribute. The wrapper built just above keeps the ValueListOperand type.
				rightOperand.Type = null;
				predicateOperand.Reductions.Add(rightOperand);
				result.Reductions.Add(predicateOperand);
			}
			else if (rightOperand.Type == VALUE_IDENTIFIED_OPERAND)
			{
				ComplexContext predicateOperand = new ComplexContext("RightOperand", VALUE_LIST_OPERAND);
				ComplexContext valueContext = new ComplexContext("List");
				// A literal that is still named RightOperand is renamed ValueIdentifiedOperand,
				// which matches the item names that the value-list rules produce.
				if (rightOperand.Name != rightOperand.Type)
				{
					rightOperand.Name = rightOperand.Type;
				}
				valueContext.Reductions.Add(rightOperand);
				predicateOperand.Reductions.Add(valueContext);
				result.Reductions.Add(predicateOperand);
			}
			else
			{
				rightOperand.Name = "RightOperand";
				result.Reductions.Add(rightOperand);
			}
			return result;
		}

		/// <summary>
		/// The pattern becomes a PrimitiveOperand whose RmTypeName is String and whose CString item
		/// holds the inner pattern text. For example, {/ab/} gives Pattern ab.
		/// </summary>
		protected override Reduction CreateRule_Identifiedequality_Matches_Regexpattern(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("IdentifiedExpr", "ComparableIdentifiedExpr");
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[1].Data.ToString())));
			BaseContext leftOperand = Tokens[0].Data as BaseContext;
			leftOperand.Name = "LeftOperand";
			result.Reductions.Add(leftOperand);
			ComplexContext rightOperand = new ComplexContext("RightOperand", PRIMITIVE_OPERAND);
			rightOperand.Reductions.Add(new SimpleContext("RmTypeName", "String"));
			ComplexContext item = new ComplexContext("Item", "CString");
			item.Reductions.Add(new SimpleContext("Pattern", GetPatternValue(Tokens[2].Data.ToString())));
			rightOperand.Reductions.Add(item);
			result.Reductions.Add(rightOperand);
			return result;
		}

		/// <summary>
		/// Drops two characters from each end and keeps the rest. For example, {/ab/} gives ab.
		/// Null or empty input throws before any substring is taken.
		/// </summary>
		private string GetPatternValue(string pattern)
		{
			if (string.IsNullOrEmpty(pattern))
			{
				throw new Exception("pattern must not be null or empty.");
			}
			if (!pattern.StartsWith(@"{/") && !pattern.EndsWith(@"/}"))
			{
				throw new Exception("pattern must start with '{/', and end with '/}'");
			}
			string result = pattern.Substring(2, pattern.Length - 4);

			return result;
		}

		/// <summary>
		/// A bare regex pattern is passed to the node-predicate builder, which chooses op_matches
		/// for text wrapped in {/ and /}.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicateregex_Regexpattern(List<Token> Tokens)
		{
            
			return CreateArchetypeNodePredicateContext(Tokens[0]);
		}

		/// <summary>
		/// Reshapes the left path in the same way as the comparable node-predicate rule. The
		/// operator text at token 1 must map through GetOperatorEnum.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicateregex_Matches_Regexpattern(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "ComparablePredicateExpr");
			result.Reductions.Add(new SimpleContext("Type", GetOperatorEnum(Tokens[1].Data.ToString())));
			ComplexContext leftExpr = new ComplexContext("LeftExpr", "PathPredicateOperand");
			result.Reductions.Add(leftExpr);
			ComplexContext leftPredicateOperand = Tokens[0].Data as ComplexContext;
			// The node is retyped and renamed before the child count is checked. A node with no
			// children still throws below.
			leftPredicateOperand.Type = PREDICATE_ATTRIBUTE_ARRAY;
			leftPredicateOperand.Name = "PathParts";
			if (leftPredicateOperand.Reductions.Count > 1)
			{
				foreach (Reduction eachReduction in leftPredicateOperand.Reductions)
				{
					ComplexContext complexContext = eachReduction as ComplexContext;
					if (complexContext == null)
					{
						throw new Exception("eachReduction must not be null.");
					}
					complexContext.Name = PREDICATE_ATTRIBUTE;
				}
				leftExpr.Reductions.Add(leftPredicateOperand);
			}
			else if (leftPredicateOperand.Reductions.Count == 1)
			{
				// With one child, a new PathParts holds the only step, either a wrapped leaf or a
				// renamed complex node.
				ComplexContext partsContext = new ComplexContext("PathParts", PREDICATE_ATTRIBUTE_ARRAY);
				leftExpr.Reductions.Add(partsContext);
				SimpleContext simpleContext = leftPredicateOperand.Reductions[0] as SimpleContext;
				if (simpleContext != null)
				{
					ComplexContext attributeContext = new ComplexContext(PREDICATE_ATTRIBUTE);
					attributeContext.Reductions.Add(simpleContext);
					partsContext.Reductions.Add(attributeContext);
				}
				else
				{
					ComplexContext complexContext = leftPredicateOperand.Reductions[0] as ComplexContext;
					if (complexContext == null)
					{
						throw new Exception("complexContext must not be null.");
					}
					complexContext.Name = PREDICATE_ATTRIBUTE;
					partsContext.Reductions.Add(complexContext);
				}
			}
			else
			{
				throw new Exception("leftPredicateOperand.Reductions.Count must not be zero.");
			}
			{
				// The regex pattern token becomes a value operand whose Pattern holds the text
				// without its delimiters, as in the archetype node id predicate.
				ComplexContext rightExpr = new ComplexContext("RightExpr", "ValuePredicateOperand");
				rightExpr.Reductions.Add(new SimpleContext(OPERAND_DATA_TYPE, "string"));
				rightExpr.Reductions.Add(new SimpleContext("Pattern", GetPatternValue(Tokens[2].Data.ToString())));
				result.Reductions.Add(rightExpr);
				return result;
			}
		}

		protected override Reduction CreateRule_Nodepredicatecomparable(List<Token> Tokens)
		{
			return Tokens[0].Data as ComplexContext;
		}

        protected override Reduction CreateRule_Predicateoperand2(List<Token> Tokens)
        {
            return Tokens[0].Data as ComplexContext;
        }

        protected override Reduction CreateRule_Predicateoperand3(List<Token> Tokens)
        {
            ComplexContext result = Tokens[0].Data as ComplexContext;
            return result;
        }

		/// <summary>
		/// Token 1 holds the {/…/} pattern, so the shared builder writes op_matches with the inner
		/// text as Pattern.
		/// </summary>
		protected override Reduction CreateRule_Archetypepredicate_Lbracket_Regexpattern_Rbracket(List<Token> Tokens)
		{
			return CreateArchetypeNodePredicateContext(Tokens);
		}

		/// <summary>
		/// An archetype id written alone becomes a single node predicate, built from the token
		/// text.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicatecomparable_Archetypeid(List<Token> Tokens)
		{
			return CreateArchetypeNodePredicateContext(Tokens[0]);
		}

		/// <summary>
		/// For an archetype id with a string, builds an AND of the id predicate and a name/value
		/// comparison, the same as the node-id form.
		/// </summary>
		protected override Reduction CreateRule_Nodepredicatecomparable_Archetypeid_Comma_String(List<Token> Tokens)
		{
			ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
			BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_AND);
			result.Reductions.Add(typeAttribute);
			ComplexContext leftExpr = CreateArchetypeNodePredicateContext(Tokens[0]) as ComplexContext;
			leftExpr.Name = "LeftExpr";
			result.Reductions.Add(leftExpr);
			ComplexContext rightExpr = CreateArchetypeNodePredicateNameValueContext(Tokens[2]) as ComplexContext;
			rightExpr.Name = "RightExpr";
			result.Reductions.Add(rightExpr);
			return result;
		}

        /// <summary>
        /// Same shape as the node-id-and-parameter rule. The node predicate sits inside a new
        /// LeftExpr, and the parameter operand is named RightOperand.
        /// </summary>
        protected override Reduction CreateRule_Nodepredicatecomparable_Archetypeid_Comma_Parameter(List<Token> Tokens)
        {
            ComplexContext result = new ComplexContext("Predicate", "BooleanPredicateExpr");
            BaseContext typeAttribute = new SimpleContext("Type", OPERATOR_AND);
            result.Reductions.Add(typeAttribute);
            ComplexContext nodeContext = CreateArchetypeNodePredicateContext(Tokens[0]) as ComplexContext;
            ComplexContext leftExpr = new ComplexContext("LeftExpr");
            leftExpr.Reductions.Add(nodeContext);
            result.Reductions.Add(leftExpr);

            string param = Tokens[2].Data.ToString();
            param = param.TrimStart('$');
            ComplexContext rightExpr = new ComplexContext("RightOperand", "ParameterPredicateOperand");
            rightExpr.Reductions.Add(new SimpleContext("Name", param));
            result.Reductions.Add(rightExpr);
            return result;
        }

        
		#endregion

		#region Inner Classes
		/// <summary>
		/// Derives from the library's Reduction so the parser can store it in a token's Data. Name
		/// and Type can be changed because later rules rename and retype nodes after they are
		/// built.
		/// </summary>
		class BaseContext : GoldParser.Reduction, IXmlContext
		{

			private string name;
			private string type;

            /// <summary>
            /// Name and Type both stay null here until they are set through the properties.
            /// </summary>
            public BaseContext()
			{
            }

			protected BaseContext(string Name)
				: this()
			{
				name = Name;
			}

			protected BaseContext(string Name, string Type)
				: this(Name)
			{
				type = Type;
			}

			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public string Type
			{
				get { return type; }
				set { type = value; }
			}

			/// <summary>
			/// The default form is an empty element with no type attribute and no children. Both
			/// subclasses override it.
			/// </summary>
			public virtual string ToXml()
			{
				return "<" + Name + "></" + Name + ">";
			}

			/// <summary>
			/// Returns the Name, not XML. Calling ToString on a context's Data therefore gives its
			/// element name, while calling it on terminal data gives the matched text.
			/// </summary>
			public override string ToString()
			{
				return name;
			}
		}

		/// <summary>
		/// A leaf element whose only content is a text value.
		/// </summary>
		class SimpleContext : BaseContext
		{
			private string value;

			public SimpleContext(string Name, string Value)
				: base(Name)
			{
				this.value = Value;
			}

            public SimpleContext(string Name, string Value, string Type)
                : base(Name, Type)
            {
                this.value = Value;
            }

			public string Value
			{
				get { return value; }
				set { this.value = value; }
			}

			public override string ToXml()
			{
				// Escapes the five XML special characters in the value, so a string operand such
				// as 'a<b' becomes a&lt;b in the output.
				string text = SecurityElement.Escape(value);
				// This checks only for null, so an empty Type still writes an empty xsi:type
				// attribute. ComplexContext also skips an empty Type.
				if (Type == null)
				{
					return "<" + Name + ">" + text + "</" + Name + ">";
				}
				return "<" + Name + " xsi:type='" + Type + "'>" + text + "</" + Name + ">"; 
			}
		}

		/// <summary>
		/// An element with ordered children. XML child order follows insertion order, so the
		/// Insert(0, …) calls in the rules decide what is written first.
		/// </summary>
		class ComplexContext : BaseContext
		{
			private string xmlNamespace;
			private string xmlSchema;
			/// <summary>
			/// Created with the object, so an initializer written as Reductions = { a, b } calls
			/// Add on this list rather than replacing it.
			/// </summary>
			private List<BaseContext> reductions = new List<BaseContext>();

			public ComplexContext(string Name)
				: base(Name)
			{
			}

			public ComplexContext(string Name, string Type)
				: base(Name, Type)
			{
			}

			/// <summary>
			/// Sets a namespace and schema but no Type, so the root Query carries namespace
			/// attributes but no xsi:type.
			/// </summary>
			public ComplexContext(string Name, string XmlNamespace, string XmlSchema)
				: base(Name)
			{
				this.xmlNamespace = XmlNamespace;
				this.xmlSchema = XmlSchema;
			}

			public List<BaseContext> Reductions
			{
				get { return reductions; }
				set { reductions = value; }
			}

			/// <summary>
			/// Writes the opening tag, then each child preceded by a CRLF, then the closing tag
			/// directly after the last child. Children serialize recursively, so the whole tree
			/// comes out in one pass.
			/// </summary>
			public override string ToXml()
			{
				StringBuilder tempString = new StringBuilder("<" + Name);
				// The xmlns attribute is written only when a namespace is set. The xsi prefix and
				// schemaLocation are added only when a schema is set as well, and descendants'
				// xsi:type attributes rely on that prefix being declared at the root.
				if (xmlNamespace != null && xmlNamespace != "")
				{
					tempString.Append( " xmlns=\"" + xmlNamespace + "\"");
					if (xmlSchema != null && xmlSchema != "")
					{
						tempString.Append(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"" + xmlNamespace + " " + xmlSchema + "\"");
					}
				}
				// Type values are written inside single quotes, while the namespace attributes use
				// double quotes.
				if (Type != null && Type != "")
				{
					tempString.Append(" xsi:type='" + Type + "'");
				}
				tempString.Append(">");
				foreach (BaseContext reduction in reductions)
				{
					tempString.Append("\r\n" + reduction.ToXml());
				}
				tempString.Append("</" + Name + ">");
                return tempString.ToString();
			}
		}

		/// <summary>
		/// ToXml on the parser tests CurrentReduction against this interface to decide whether
		/// there is a tree it can serialize.
		/// </summary>
		internal interface IXmlContext
		{
			string ToXml();
		}

		#endregion
	}
}
