// Stand-in for the openEHR reference ADL 1.4 parser (not to be had here): cADL, the constraint part
// of ADL (the definition section), read into the OpenEhr.V1.Its.Xml.AM constraint classes.
// Covered: complex objects (generic type names too) with node ids, occurrences and "matches {*}";
// attributes with existence and cardinality (an attribute with a cardinality is a
// C_MULTIPLE_ATTRIBUTE, all others C_SINGLE_ATTRIBUTE: the reference model is not consulted);
// archetype slots (allow_archetype) with include / exclude assertions of the form
// "path matches {/pattern/}"; use_node internal references; constraint references [acNNNN]; code
// phrases [terminology::code, code; assumed]; ordinals n|[terminology::code], with an assumed
// value; C_DV_QUANTITY and C_DV_ORDINAL dADL blocks; primitives: string lists and /patterns/,
// integer and real lists and intervals, booleans, date, time, date/time and duration patterns.
// Assumed values of primitives are read and dropped (the model has no place for them); date, time
// and duration values or intervals are not covered.
namespace Adl
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using OpenEhr.V1.Its.Xml.AM;

	internal class CadlParser
	{
		/// <summary>The openEHR operator kind code of "matches".</summary>
		private const int OperatorMatches = 2007;

		private static readonly Regex NumberInterval = new Regex(@"^[\s\d.<>=*+-]*$");
		private static readonly Regex GenericAhead = new Regex(@"\G<\s*[A-Z][A-Za-z0-9_]*(\s*,\s*[A-Z][A-Za-z0-9_]*)*\s*>");
		private static readonly Regex OrdinalAhead = new Regex(@"\G[-+]?\d+\s*\|\s*\[");
		private static readonly Regex BooleanAhead = new Regex(@"\G(?i:true|false)\b");
		private static readonly Regex DateTimePattern = new Regex(@"\G[yY]{4}-[mM?X]{2}-[dD?X]{2}T[hH]{2}(:[mM?X]{2}(:[sS?X]{2})?)?");
		private static readonly Regex DatePattern = new Regex(@"\G[yY]{4}(-[mM?X]{2}(-[dD?X]{2})?)?(?=\s*[;}])");
		private static readonly Regex TimePattern = new Regex(@"\G[hH]{2}(:[mM?X]{2}(:[sS?X]{2})?)?(?=\s*[;}])");
		private static readonly Regex DurationPattern = new Regex(@"\GP[yYmMwWdD]*(T[hHmMsS]+)?(?=\s*[;}])");

		private readonly AdlScanner scanner;

		public CadlParser(AdlScanner scanner)
		{
			this.scanner = scanner;
		}

		/// <summary>Reads the root object of a definition section.</summary>
		public C_COMPLEX_OBJECT ReadDefinition()
		{
			// Only the root object is read, and any text after its closing brace is left unread,
			// unlike the reference parser, which takes the whole definition section as one object
			// and fails on anything more.
			return ReadComplexObject(TypeName());
		}

		private C_COMPLEX_OBJECT ReadComplexObject(string type)
		{
			C_COMPLEX_OBJECT result = new C_COMPLEX_OBJECT();
			ReadObjectHead(result, type);
			if (TryMatches())
			{
				scanner.Expect('{');
				if (scanner.TryChar('*'))
					result.any_allowed = true;
				else
				{
					List<C_ATTRIBUTE> attributes = new List<C_ATTRIBUTE>();
					while (scanner.Peek() != '}')
						attributes.Add(ReadAttribute());
					if (attributes.Count > 0)
						result.attributes = attributes.ToArray();
				}
				scanner.Expect('}');
			}
			return result;
		}

		/// <summary>The type, the optional [node id] and the optional occurrences of an object.</summary>
		private void ReadObjectHead(C_OBJECT result, string type)
		{
			result.rm_type_name = type;
			result.node_id = scanner.TryChar('[') ? scanner.Until(']').Trim() : "";
			result.occurrences = IntegerInterval(scanner.TryWord("occurrences") ? ReadBraced() : "1..1");
		}

		private C_ATTRIBUTE ReadAttribute()
		{
			string name = scanner.Word();
			IntervalOfInteger existence = IntegerInterval(scanner.TryWord("existence") ? ReadBraced() : "1..1");
			C_ATTRIBUTE result;
			if (scanner.TryWord("cardinality"))
			{
				string[] parts = ReadBraced().Split(';');
				CARDINALITY cardinality = new CARDINALITY();
				cardinality.interval = IntegerInterval(parts[0]);
				cardinality.is_ordered = true;
				for (int i = 1; i < parts.Length; i++)
				{
					switch (parts[i].Trim())
					{
						case "ordered":
							cardinality.is_ordered = true;
							break;
						case "unordered":
							cardinality.is_ordered = false;
							break;
						case "unique":
							cardinality.is_unique = true;
							break;
						default:
							throw scanner.Error("'ordered', 'unordered' or 'unique' expected");
					}
				}
				C_MULTIPLE_ATTRIBUTE multiple = new C_MULTIPLE_ATTRIBUTE();
				multiple.cardinality = cardinality;
				result = multiple;
			}
			else
				result = new C_SINGLE_ATTRIBUTE();
			result.rm_attribute_name = name;
			result.existence = existence;
			ExpectMatches();
			scanner.Expect('{');
			ReadAttributeBody(result);
			scanner.Expect('}');
			return result;
		}

		/// <summary>What an attribute matches: "*", one primitive or domain constraint, or objects.</summary>
		private void ReadAttributeBody(C_ATTRIBUTE attribute)
		{
			List<C_OBJECT> children = new List<C_OBJECT>();
			char next = scanner.Peek();
			string pattern;
			if (next == '*')
			{
				scanner.Expect('*');
				attribute.any_allowed = true;
			}
			else if (next == '"')
				children.Add(ReadStringList());
			else if (next == '/' || next == '^')
			{
				C_STRING item = new C_STRING();
				item.pattern = scanner.Delimited(next);
				children.Add(Primitive("STRING", item));
			}
			else if (next == '|')
				children.Add(ReadIntervalPrimitive());
			else if (next == '[')
				children.Add(ReadCodeConstraint());
			else if (scanner.LooksAt(OrdinalAhead))
				children.Add(ReadOrdinals());
			else if (char.IsDigit(next) || next == '-' || next == '+')
				children.Add(ReadNumberList());
			else if (scanner.LooksAt(BooleanAhead))
				children.Add(ReadBooleans());
			else if ((pattern = scanner.TryTake(DateTimePattern)) != null)
			{
				C_DATE_TIME item = new C_DATE_TIME();
				item.pattern = pattern;
				children.Add(Primitive("DATE_TIME", item));
			}
			else if ((pattern = scanner.TryTake(DatePattern)) != null)
			{
				C_DATE item = new C_DATE();
				item.pattern = pattern;
				children.Add(Primitive("DATE", item));
			}
			else if ((pattern = scanner.TryTake(TimePattern)) != null)
			{
				C_TIME item = new C_TIME();
				item.pattern = pattern;
				children.Add(Primitive("TIME", item));
			}
			else if ((pattern = scanner.TryTake(DurationPattern)) != null)
			{
				C_DURATION item = new C_DURATION();
				item.pattern = pattern;
				children.Add(Primitive("DURATION", item));
			}
			else
			{
				while (scanner.Peek() != '}')
					children.Add(ReadObject());
			}
			// an assumed value ("; value") has no place in the model
			if (scanner.TryChar(';'))
				scanner.SkipTo('}');
			if (children.Count > 0)
				attribute.children = children.ToArray();
		}

		private C_OBJECT ReadObject()
		{
			if (scanner.TryWord("allow_archetype"))
				return ReadSlot();
			if (scanner.TryWord("use_node"))
			{
				ARCHETYPE_INTERNAL_REF reference = new ARCHETYPE_INTERNAL_REF();
				ReadObjectHead(reference, TypeName());
				reference.target_path = scanner.Token("}");
				return reference;
			}
			string type = TypeName();
			if (scanner.Peek() == '<')
				return ReadDomainType(type);
			return ReadComplexObject(type);
		}

		private ARCHETYPE_SLOT ReadSlot()
		{
			ARCHETYPE_SLOT slot = new ARCHETYPE_SLOT();
			ReadObjectHead(slot, TypeName());
			ExpectMatches();
			scanner.Expect('{');
			List<ASSERTION> includes = new List<ASSERTION>();
			List<ASSERTION> excludes = new List<ASSERTION>();
			List<ASSERTION> current = null;
			while (scanner.Peek() != '}')
			{
				if (scanner.TryWord("include"))
					current = includes;
				else if (scanner.TryWord("exclude"))
					current = excludes;
				else if (current == null)
					throw scanner.Error("'include' or 'exclude' expected");
				else
					current.Add(ReadAssertion());
			}
			scanner.Expect('}');
			if (includes.Count > 0)
				slot.includes = includes.ToArray();
			if (excludes.Count > 0)
				slot.excludes = excludes.ToArray();
			return slot;
		}

		/// <summary>"path matches {/pattern/}", as the binary operator "matches" over the path and the pattern.</summary>
		private ASSERTION ReadAssertion()
		{
			string path = scanner.Token("{");
			ExpectMatches();
			scanner.Expect('{');
			char delimiter = scanner.Peek();
			if (delimiter != '/' && delimiter != '^')
				throw scanner.Error("pattern expected");
			string pattern = scanner.Delimited(delimiter);
			scanner.Expect('}');

			EXPR_LEAF left = new EXPR_LEAF();
			left.type = "String";
			left.item = path;
			left.reference_type = "attribute";

			C_STRING constraint = new C_STRING();
			constraint.pattern = pattern;
			EXPR_LEAF right = new EXPR_LEAF();
			right.type = "C_STRING";
			right.item = constraint;
			right.reference_type = "constraint";

			EXPR_BINARY_OPERATOR expression = new EXPR_BINARY_OPERATOR();
			expression.type = "Boolean";
			expression.@operator = new OPERATOR_KIND();
			expression.@operator.value = OperatorMatches;
			expression.left_operand = left;
			expression.right_operand = right;

			ASSERTION assertion = new ASSERTION();
			assertion.string_expression = path + " matches {" + delimiter + pattern + delimiter + "}";
			assertion.expression = expression;
			return assertion;
		}

		private C_DOMAIN_TYPE ReadDomainType(string type)
		{
			DadlNode block = DadlNode.Read(scanner);
			C_DOMAIN_TYPE result;
			if (type == "C_DV_QUANTITY")
			{
				C_DV_QUANTITY quantity = new C_DV_QUANTITY();
				if (block.Value("property") != null)
					quantity.property = CodePhrase(block.Value("property"));
				if (block["list"] != null)
				{
					List<C_QUANTITY_ITEM> items = new List<C_QUANTITY_ITEM>();
					foreach (KeyValuePair<string, DadlNode> entry in block["list"].Keyed)
					{
						C_QUANTITY_ITEM item = new C_QUANTITY_ITEM();
						item.units = entry.Value.Value("units");
						if (entry.Value.Value("magnitude") != null)
							item.magnitude = RealInterval(Unpiped(entry.Value.Value("magnitude")));
						if (entry.Value.Value("precision") != null)
							item.precision = IntegerInterval(Unpiped(entry.Value.Value("precision")));
						items.Add(item);
					}
					quantity.list = items.ToArray();
				}
				quantity.rm_type_name = "DV_QUANTITY";
				result = quantity;
			}
			else if (type == "C_DV_ORDINAL")
			{
				C_DV_ORDINAL ordinal = new C_DV_ORDINAL();
				if (block["list"] != null)
				{
					List<ORDINAL> items = new List<ORDINAL>();
					foreach (KeyValuePair<string, DadlNode> entry in block["list"].Keyed)
					{
						DadlNode symbol = entry.Value["symbol"];
						string code = symbol.Value("defining_code") ?? symbol.Values[0];
						items.Add(Ordinal(entry.Value.Value("value"), code));
					}
					ordinal.list = items.ToArray();
				}
				if (block["assumed_value"] != null)
					ordinal.assumed_value = Assumed(ordinal.list, block["assumed_value"].Value("value"));
				ordinal.rm_type_name = "DV_ORDINAL";
				result = ordinal;
			}
			else
				throw scanner.Error("domain type " + type + " is not covered");
			result.node_id = "";
			result.occurrences = IntegerInterval("1..1");
			return result;
		}

		private C_PRIMITIVE_OBJECT ReadStringList()
		{
			List<string> list = new List<string>();
			do
				list.Add(scanner.QuotedString());
			while (scanner.TryChar(','));
			C_STRING item = new C_STRING();
			item.list = list.ToArray();
			return Primitive("STRING", item);
		}

		private C_PRIMITIVE_OBJECT ReadIntervalPrimitive()
		{
			scanner.Expect('|');
			string interval = scanner.Until('|');
			if (!NumberInterval.IsMatch(interval))
				throw scanner.Error("only integer and real intervals are covered");
			if (interval.Replace("..", "").IndexOf('.') >= 0)
			{
				C_REAL real = new C_REAL();
				real.range = RealInterval(interval);
				return Primitive("REAL", real);
			}
			C_INTEGER integer = new C_INTEGER();
			integer.range = IntegerInterval(interval);
			return Primitive("INTEGER", integer);
		}

		private C_PRIMITIVE_OBJECT ReadNumberList()
		{
			List<string> numbers = new List<string>();
			do
				numbers.Add(scanner.Token(",;}"));
			while (scanner.TryChar(','));
			if (numbers.Exists(delegate(string number) { return number.IndexOf('.') >= 0; }))
			{
				C_REAL real = new C_REAL();
				real.list = numbers.ConvertAll<float>(delegate(string number) { return float.Parse(number, CultureInfo.InvariantCulture); }).ToArray();
				return Primitive("REAL", real);
			}
			C_INTEGER integer = new C_INTEGER();
			integer.list = numbers.ConvertAll<int>(delegate(string number) { return int.Parse(number, CultureInfo.InvariantCulture); }).ToArray();
			return Primitive("INTEGER", integer);
		}

		private C_PRIMITIVE_OBJECT ReadBooleans()
		{
			C_BOOLEAN item = new C_BOOLEAN();
			do
			{
				if (string.Equals(scanner.Word(), "true", StringComparison.OrdinalIgnoreCase))
					item.true_valid = true;
				else
					item.false_valid = true;
			}
			while (scanner.TryChar(','));
			return Primitive("BOOLEAN", item);
		}

		/// <summary>[acNNNN] is a constraint reference, [terminology::code, code; assumed] a code phrase.</summary>
		private C_OBJECT ReadCodeConstraint()
		{
			scanner.Expect('[');
			string inner = scanner.Until(']');
			int separator = inner.IndexOf("::");
			C_OBJECT result;
			if (separator < 0)
			{
				CONSTRAINT_REF reference = new CONSTRAINT_REF();
				reference.reference = inner.Trim();
				result = reference;
			}
			else
			{
				C_CODE_PHRASE phrase = new C_CODE_PHRASE();
				phrase.terminology_id = new TERMINOLOGY_ID();
				phrase.terminology_id.value = inner.Substring(0, separator).Trim();
				string codes = inner.Substring(separator + 2);
				int semicolon = codes.IndexOf(';');
				if (semicolon >= 0)
				{
					phrase.assumed_value = CodePhrase(phrase.terminology_id.value + "::" + codes.Substring(semicolon + 1));
					codes = codes.Substring(0, semicolon);
				}
				List<string> list = new List<string>();
				foreach (string code in codes.Split(','))
					if (code.Trim().Length > 0)
						list.Add(code.Trim());
				if (list.Count > 0)
					phrase.code_list = list.ToArray();
				result = phrase;
			}
			result.rm_type_name = "CODE_PHRASE";
			result.node_id = "";
			result.occurrences = IntegerInterval("1..1");
			return result;
		}

		/// <summary>n|[terminology::code], ... with an optional "; n" assumed value.</summary>
		private C_DV_ORDINAL ReadOrdinals()
		{
			List<ORDINAL> list = new List<ORDINAL>();
			do
			{
				string value = scanner.Token("|");
				scanner.Expect('|');
				scanner.Expect('[');
				list.Add(Ordinal(value, "[" + scanner.Until(']') + "]"));
			}
			while (scanner.TryChar(','));
			C_DV_ORDINAL result = new C_DV_ORDINAL();
			result.list = list.ToArray();
			if (scanner.TryChar(';'))
				result.assumed_value = Assumed(result.list, scanner.Token("}"));
			result.rm_type_name = "DV_ORDINAL";
			result.node_id = "";
			result.occurrences = IntegerInterval("1..1");
			return result;
		}

		/// <summary>The ordinal of the list whose value is the assumed value.</summary>
		private static ORDINAL Assumed(ORDINAL[] list, string value)
		{
			int number = int.Parse(value.Trim(), CultureInfo.InvariantCulture);
			return Array.Find(list, delegate(ORDINAL ordinal) { return ordinal.value == number; });
		}

		private static ORDINAL Ordinal(string value, string code)
		{
			ORDINAL ordinal = new ORDINAL();
			ordinal.value = int.Parse(value.Trim(), CultureInfo.InvariantCulture);
			ordinal.symbol = new DV_CODED_TEXT();
			ordinal.symbol.defining_code = CodePhrase(code);
			return ordinal;
		}

		private static C_PRIMITIVE_OBJECT Primitive(string type, C_PRIMITIVE item)
		{
			C_PRIMITIVE_OBJECT result = new C_PRIMITIVE_OBJECT();
			result.rm_type_name = type;
			result.node_id = "";
			result.occurrences = IntegerInterval("1..1");
			result.item = item;
			return result;
		}

		/// <summary>A type name, generic ones such as DV_INTERVAL&lt;DV_COUNT&gt; with their parameters.</summary>
		private string TypeName()
		{
			string name = scanner.Word();
			string parameters = scanner.TryTake(GenericAhead);
			return parameters == null ? name : name + Regex.Replace(parameters, @"\s", "");
		}

		/// <summary>"matches {text}": the text between the braces.</summary>
		private string ReadBraced()
		{
			ExpectMatches();
			scanner.Expect('{');
			return scanner.Until('}');
		}

		private bool TryMatches()
		{
			return scanner.TryWord("matches") || scanner.TryWord("is_in");
		}

		private void ExpectMatches()
		{
			if (!TryMatches())
				throw scanner.Error("'matches' expected");
		}

		/// <summary>A term code "[terminology::code]" as a code phrase.</summary>
		internal static CODE_PHRASE CodePhrase(string code)
		{
			string inner = code.Trim().TrimStart('[').TrimEnd(']');
			int separator = inner.IndexOf("::");
			if (separator < 0)
				throw new FormatException("ADL: term code [terminology::code] expected, found " + code + ".");
			CODE_PHRASE result = new CODE_PHRASE();
			result.terminology_id = new TERMINOLOGY_ID();
			result.terminology_id.value = inner.Substring(0, separator).Trim();
			result.code_string = inner.Substring(separator + 2).Trim();
			return result;
		}

		private static string Unpiped(string interval)
		{
			return interval.Trim().Trim('|');
		}

		internal static IntervalOfInteger IntegerInterval(string text)
		{
			string lower, upper;
			bool lowerIncluded, upperIncluded;
			Bounds(text, out lower, out lowerIncluded, out upper, out upperIncluded);
			IntervalOfInteger result = new IntervalOfInteger();
			if (lower != null)
			{
				result.lower = int.Parse(lower, CultureInfo.InvariantCulture);
				result.lowerSpecified = true;
			}
			if (upper != null)
			{
				result.upper = int.Parse(upper, CultureInfo.InvariantCulture);
				result.upperSpecified = true;
			}
			SetIncluded(result, lower != null, lowerIncluded, upper != null, upperIncluded);
			return result;
		}

		internal static IntervalOfReal RealInterval(string text)
		{
			string lower, upper;
			bool lowerIncluded, upperIncluded;
			Bounds(text, out lower, out lowerIncluded, out upper, out upperIncluded);
			IntervalOfReal result = new IntervalOfReal();
			if (lower != null)
			{
				result.lower = float.Parse(lower, CultureInfo.InvariantCulture);
				result.lowerSpecified = true;
			}
			if (upper != null)
			{
				result.upper = float.Parse(upper, CultureInfo.InvariantCulture);
				result.upperSpecified = true;
			}
			SetIncluded(result, lower != null, lowerIncluded, upper != null, upperIncluded);
			return result;
		}

		private static void SetIncluded(Interval interval, bool hasLower, bool lowerIncluded, bool hasUpper, bool upperIncluded)
		{
			interval.lower_unbounded = !hasLower;
			interval.lower_included = lowerIncluded;
			interval.lower_includedSpecified = hasLower;
			interval.upper_unbounded = !hasUpper;
			interval.upper_included = upperIncluded;
			interval.upper_includedSpecified = hasUpper;
		}

		/// <summary>
		/// The bounds of an ADL interval: "a..b", "a..&lt;b", "&gt;a..b", "a..*", "&gt;=a", "&gt;a",
		/// "&lt;=b", "&lt;b" or a single value "a"; a null bound is unbounded.
		/// </summary>
		private static void Bounds(string text, out string lower, out bool lowerIncluded, out string upper, out bool upperIncluded)
		{
			text = text.Trim();
			lower = upper = null;
			lowerIncluded = upperIncluded = true;
			int range = text.IndexOf("..");
			if (range >= 0)
			{
				lower = text.Substring(0, range).Trim();
				upper = text.Substring(range + 2).Trim();
				if (lower.StartsWith(">"))
				{
					lowerIncluded = false;
					lower = lower.Substring(1).Trim();
				}
				if (upper == "*")
					upper = null;
				else if (upper.StartsWith("<"))
				{
					upperIncluded = false;
					upper = upper.Substring(1).Trim();
				}
			}
			else if (text.StartsWith(">"))
			{
				lowerIncluded = text.StartsWith(">=");
				lower = text.Substring(lowerIncluded ? 2 : 1).Trim();
			}
			else if (text.StartsWith("<"))
			{
				upperIncluded = text.StartsWith("<=");
				upper = text.Substring(upperIncluded ? 2 : 1).Trim();
			}
			else if (text != "*")
				lower = upper = text;
		}
	}
}
