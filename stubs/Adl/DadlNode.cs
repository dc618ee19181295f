// Stand-in for the openEHR reference ADL 1.4 parser (not to be had here): dADL, the data part of
// ADL (language, description and ontology sections, and the C_DV_QUANTITY / C_DV_ORDINAL blocks of
// a definition), read into a plain tree. An object is "< ... >" holding either attributes
// (name = <...>), keyed objects (["key"] = <...>) or a list of leaf values. Leaf values keep their
// ADL form, except strings, which are unquoted: term codes "[terminology::code]", intervals "|a..b|",
// and numbers, booleans, dates and URIs as written.
namespace Adl
{
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	internal class DadlNode
	{
		public readonly Dictionary<string, DadlNode> Attributes = new Dictionary<string, DadlNode>();
		public readonly List<KeyValuePair<string, DadlNode>> Keyed = new List<KeyValuePair<string, DadlNode>>();
		public readonly List<string> Values = new List<string>();

		private static readonly Regex KeyAhead = new Regex(@"\G\[\s*(""([^""\\]|\\.)*""|[^\]""]*)\s*\]\s*=");
		private static readonly Regex AttributeAhead = new Regex(@"\G[A-Za-z_]\w*\s*=");

		/// <summary>Reads attributes (name = &lt;...&gt;) up to the end of the scanner's text.</summary>
		public static DadlNode ReadAttributes(AdlScanner scanner)
		{
			DadlNode node = new DadlNode();
			while (!scanner.AtEnd)
				node.ReadAttribute(scanner);
			return node;
		}

		/// <summary>Reads one object, "&lt; ... &gt;".</summary>
		public static DadlNode Read(AdlScanner scanner)
		{
			DadlNode node = new DadlNode();
			scanner.Expect('<');
			if (scanner.LooksAt(KeyAhead))
			{
				while (scanner.TryChar('['))
				{
					string key;
					if (scanner.Peek() == '"')
					{
						key = scanner.QuotedString();
						scanner.Expect(']');
					}
					else
						key = scanner.Until(']').Trim();
					scanner.Expect('=');
					node.Keyed.Add(new KeyValuePair<string, DadlNode>(key, Read(scanner)));
				}
			}
			else if (scanner.LooksAt(AttributeAhead))
			{
				while (scanner.Peek() != '>')
					node.ReadAttribute(scanner);
			}
			else if (scanner.Peek() != '>')
			{
				do
				{
					string value = ReadValue(scanner);
					if (value != "...")
						node.Values.Add(value);
				}
				while (scanner.TryChar(','));
			}
			scanner.Expect('>');
			return node;
		}

		private void ReadAttribute(AdlScanner scanner)
		{
			string name = scanner.Word();
			scanner.Expect('=');
			Attributes[name] = Read(scanner);
		}

		private static string ReadValue(AdlScanner scanner)
		{
			switch (scanner.Peek())
			{
				case '"':
					return scanner.QuotedString();
				case '[':
					scanner.Expect('[');
					return "[" + scanner.Until(']') + "]";
				case '|':
					scanner.Expect('|');
					return "|" + scanner.Until('|') + "|";
				default:
					return scanner.Token(",>");
			}
		}

		/// <summary>The attribute's node, or null.</summary>
		public DadlNode this[string attribute]
		{
			get
			{
				DadlNode node;
				return Attributes.TryGetValue(attribute, out node) ? node : null;
			}
		}

		/// <summary>The first leaf value of the attribute, or null.</summary>
		public string Value(string attribute)
		{
			DadlNode node = this[attribute];
			return node != null && node.Values.Count > 0 ? node.Values[0] : null;
		}

		/// <summary>The leaf values of the attribute, or null when it is absent or empty.</summary>
		public string[] ValueList(string attribute)
		{
			DadlNode node = this[attribute];
			return node != null && node.Values.Count > 0 ? node.Values.ToArray() : null;
		}
	}
}
