// Stand-in for the openEHR reference ADL 1.4 parser (not to be had here): reads the text of an
// ADL 1.4 archetype into the OpenEhr.V1.Its.Xml.AM model. Sections: archetype (id, adl_version),
// specialise (read over: the model holds no parent id), concept, language (original language;
// translations are read over), description (authors, contributors, lifecycle state, details per
// language, other details), definition (see CadlParser), invariant (read over) and ontology
// (terminologies available, term and constraint definitions, constraint bindings; term bindings
// are read over: the model has no place for them).
namespace Adl
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using OpenEhr.V1.Its.Xml.AM;

	public static class AdlParser
	{
		/// <summary>A section keyword at the start of a line (not a dADL attribute of that name).</summary>
		private static readonly Regex SectionStart = new Regex(
			@"^(archetype|specialise|specialize|concept|language|description|definition|invariant|ontology)\b(?!\s*=)",
			RegexOptions.Multiline);

		/// <summary>Reads an archetype from its ADL 1.4 text.</summary>
		public static ARCHETYPE Parse(string adl)
		{
			string text = AdlScanner.StripComments(adl);
			Dictionary<string, AdlScanner> sections = new Dictionary<string, AdlScanner>();
			MatchCollection starts = SectionStart.Matches(text);
			for (int i = 0; i < starts.Count; i++)
			{
				int start = starts[i].Index + starts[i].Length;
				int end = i + 1 < starts.Count ? starts[i + 1].Index : text.Length;
				sections[starts[i].Value] = new AdlScanner(text, start, end);
			}
			if (starts.Count == 0 || starts[0].Value != "archetype" || text.Substring(0, starts[0].Index).Trim().Length > 0)
				throw new FormatException("ADL: the text does not start with 'archetype'.");
			foreach (string required in new string[] { "concept", "definition", "ontology" })
				if (!sections.ContainsKey(required))
					throw new FormatException("ADL: the '" + required + "' section is missing.");

			ARCHETYPE archetype = new ARCHETYPE();
			AdlScanner header = sections["archetype"];
			if (header.TryChar('('))
			{
				foreach (string item in header.Until(')').Split(';'))
				{
					string[] pair = item.Split('=');
					if (pair.Length == 2 && pair[0].Trim() == "adl_version")
						archetype.adl_version = pair[1].Trim();
				}
			}
			archetype.archetype_id = new ARCHETYPE_ID();
			// The id is taken as one token up to white space, and its form is not checked here,
			// unlike the reference parser, which rejects an archetype id that is not well formed.
			archetype.archetype_id.value = header.Token("");

			AdlScanner concept = sections["concept"];
			concept.Expect('[');
			archetype.concept = concept.Until(']').Trim();

			if (sections.ContainsKey("language"))
			{
				string language = DadlNode.ReadAttributes(sections["language"]).Value("original_language");
				if (language != null)
					archetype.original_language = CadlParser.CodePhrase(language);
			}
			if (sections.ContainsKey("description"))
				archetype.description = Description(DadlNode.ReadAttributes(sections["description"]));
			archetype.definition = new CadlParser(sections["definition"]).ReadDefinition();
			archetype.ontology = Ontology(DadlNode.ReadAttributes(sections["ontology"]));
			return archetype;
		}

		private static RESOURCE_DESCRIPTION Description(DadlNode node)
		{
			RESOURCE_DESCRIPTION description = new RESOURCE_DESCRIPTION();
			description.original_author = Items(node["original_author"]);
			description.other_contributors = node.ValueList("other_contributors");
			description.lifecycle_state = node.Value("lifecycle_state");
			if (node["details"] != null)
			{
				List<RESOURCE_DESCRIPTION_ITEM> details = new List<RESOURCE_DESCRIPTION_ITEM>();
				foreach (KeyValuePair<string, DadlNode> entry in node["details"].Keyed)
				{
					RESOURCE_DESCRIPTION_ITEM item = new RESOURCE_DESCRIPTION_ITEM();
					if (entry.Value.Value("language") != null)
						item.language = CadlParser.CodePhrase(entry.Value.Value("language"));
					item.purpose = entry.Value.Value("purpose");
					item.keywords = entry.Value.ValueList("keywords");
					item.use = entry.Value.Value("use");
					item.misuse = entry.Value.Value("misuse");
					item.copyright = entry.Value.Value("copyright");
					item.original_resource_uri = Items(entry.Value["original_resource_uri"]);
					details.Add(item);
				}
				description.details = details.ToArray();
			}
			description.other_details = Items(node["other_details"]);
			return description;
		}

		private static ARCHETYPE_ONTOLOGY Ontology(DadlNode node)
		{
			ARCHETYPE_ONTOLOGY ontology = new ARCHETYPE_ONTOLOGY();
			ontology.terminologies_available = node.ValueList("terminologies_available");
			ontology.term_definitions = Definitions(node["term_definitions"]);
			ontology.constraint_definitions = Definitions(node["constraint_definitions"]);
			DadlNode termBindings = node["term_bindings"] ?? node["term_binding"];
			if (termBindings != null)
			{
				List<TermBindingSet> sets = new List<TermBindingSet>();
				foreach (KeyValuePair<string, DadlNode> terminology in termBindings.Keyed)
				{
					TermBindingSet set = new TermBindingSet();
					set.terminology = terminology.Key;
					List<TERM_BINDING_ITEM> items = new List<TERM_BINDING_ITEM>();
					foreach (KeyValuePair<string, DadlNode> binding in terminology.Value["items"].Keyed)
					{
						// [TERMINOLOGY::code], the terminology and code of the node's binding
						string[] code = binding.Value.Values[0].Trim('[', ']').Split(new[] { "::" }, StringSplitOptions.None);
						TERM_BINDING_ITEM item = new TERM_BINDING_ITEM();
						item.code = binding.Key;
						item.value = new CODE_PHRASE();
						item.value.terminology_id = new TERMINOLOGY_ID();
						item.value.terminology_id.value = code[0];
						item.value.code_string = code[1];
						items.Add(item);
					}
					set.items = items.ToArray();
					sets.Add(set);
				}
				ontology.term_bindings = sets.ToArray();
			}
			DadlNode bindings = node["constraint_bindings"] ?? node["constraint_binding"];
			if (bindings != null)
			{
				List<ConstraintBindingSet> sets = new List<ConstraintBindingSet>();
				foreach (KeyValuePair<string, DadlNode> terminology in bindings.Keyed)
				{
					ConstraintBindingSet set = new ConstraintBindingSet();
					set.terminology = terminology.Key;
					List<CONSTRAINT_BINDING_ITEM> items = new List<CONSTRAINT_BINDING_ITEM>();
					foreach (KeyValuePair<string, DadlNode> binding in terminology.Value["items"].Keyed)
					{
						CONSTRAINT_BINDING_ITEM item = new CONSTRAINT_BINDING_ITEM();
						item.code = binding.Key;
						item.value = binding.Value.Values[0];
						items.Add(item);
					}
					set.items = items.ToArray();
					sets.Add(set);
				}
				ontology.constraint_bindings = sets.ToArray();
			}
			return ontology;
		}

		/// <summary>["language"] = &lt;items = &lt;["code"] = &lt;text = &lt;...&gt; ...&gt;&gt;&gt; as one set per language.</summary>
		private static CodeDefinitionSet[] Definitions(DadlNode node)
		{
			if (node == null)
				return null;
			List<CodeDefinitionSet> sets = new List<CodeDefinitionSet>();
			foreach (KeyValuePair<string, DadlNode> language in node.Keyed)
			{
				CodeDefinitionSet set = new CodeDefinitionSet();
				set.language = language.Key;
				List<ARCHETYPE_TERM> terms = new List<ARCHETYPE_TERM>();
				foreach (KeyValuePair<string, DadlNode> entry in language.Value["items"].Keyed)
				{
					ARCHETYPE_TERM term = new ARCHETYPE_TERM();
					term.code = entry.Key;
					List<StringDictionaryItem> items = new List<StringDictionaryItem>();
					foreach (KeyValuePair<string, DadlNode> attribute in entry.Value.Attributes)
						items.Add(Item(attribute.Key, attribute.Value));
					term.items = items.ToArray();
					terms.Add(term);
				}
				set.items = terms.ToArray();
				sets.Add(set);
			}
			return sets.ToArray();
		}

		/// <summary>["key"] = &lt;"value"&gt; entries as dictionary items, or null when there are none.</summary>
		private static StringDictionaryItem[] Items(DadlNode node)
		{
			if (node == null || node.Keyed.Count == 0)
				return null;
			List<StringDictionaryItem> items = new List<StringDictionaryItem>();
			foreach (KeyValuePair<string, DadlNode> entry in node.Keyed)
				items.Add(Item(entry.Key, entry.Value));
			return items.ToArray();
		}

		private static StringDictionaryItem Item(string id, DadlNode value)
		{
			StringDictionaryItem item = new StringDictionaryItem();
			item.id = id;
			item.Value = value.Values.Count > 0 ? value.Values[0] : "";
			return item;
		}
	}
}
