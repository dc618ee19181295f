/*
 * Turns an archetype definition into a prototype tree of EhrClasses objects. MakeObject reads the
 * archetype, picks the term language and reads the bindings into instance fields. Make then walks
 * the definition recursively: each complex object becomes an object of its reference model class,
 * and SetAttribute sends each attribute to a data value, the name, a list, a slot or a
 * single-valued property. MakeDataValue and its helpers turn quantity, ordinal, coded and text
 * constraints into constraint objects. Term lookups read the fields MakeObject sets, so these
 * helpers work only inside a MakeObject call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using AM = OpenEhr.V1.Its.Xml.AM;

namespace EhrReaders
{
	/// <summary>
	/// Makes the objects of an archetype: reads the archetype from the repository and builds, from
	/// its definition, the tree of EhrClasses objects with their node ids, names (the archetype's
	/// terms), occurrences, slots and data value constraints. The term bindings of the archetype
	/// last read are kept in TermBindings.
	/// </summary>
	public partial class EhrReader
	{
		/// <summary>
		/// Pulls the regex out of a slot assertion such as "archetype_id/value matches
		/// {/CLUSTER.device.v1/}". The delimiter is / or ^, and the backreference demands the same
		/// one to close, so the pattern group gets "CLUSTER.device.v1".
		/// </summary>
		private static readonly Regex _slotPattern = new Regex(@"matches\s*\{\s*(?<d>[/^])(?<pattern>.*)\k<d>\s*\}");

		/// <summary>
		/// Supplies the texts of openehr-terminology codes in CodeText.
		/// </summary>
		private readonly TerminologyAccess _terminology;
		private readonly CODE_PHRASE _territory;
		private readonly bool _useOriginalLanguage;
		/// <summary>
		/// ReadArchetype builds from this when the reader has no archetype repository.
		/// </summary>
		private TemplateRepository _repository;
		/// <summary>
		/// These three fields describe the archetype last read. Each MakeObject call replaces them,
		/// including the nested calls that build a template's archetype roots.
		/// </summary>
		private Bindings _termBindings;
		private AM.ARCHETYPE _archetype;
		private string _language;

		public EhrReader(TerminologyAccess a_terminology, CODE_PHRASE a_territory, bool a_useOriginalLanguage)
		{
			_terminology = a_terminology;
			_territory = a_territory;
			_useOriginalLanguage = a_useOriginalLanguage;
		}

		public void SetRepository(TemplateRepository a_repository)
		{
			_repository = a_repository;
		}

		/// <summary>The term bindings of the archetype last made.</summary>
		public Bindings TermBindings
		{
			get { return _termBindings; }
		}

		/// <summary>The root object of the archetype, its id set; the archetype's slots are left empty.</summary>
		public EHR_OBJECT MakeObject(ARCHETYPE_ID a_archetypeId)
		{
			// Order matters: Language and ReadBindings read _archetype, and Make's term lookups
			// read _language, so both must be set before the tree is built.
			_archetype = ReadArchetype(a_archetypeId.Value);
			_language = Language();
			_termBindings = ReadBindings();
			EHR_OBJECT root = Make(_archetype.definition);
			// An archetype's root stands once in the slot it fills, optional as the operational
			// template makes it in a slot that needs none; a template's own occurrences differ.
			root.Occurrences = new Occurrences("0..1");
			root.ArchetypeID = new ARCHETYPE_ID(_archetype.archetype_id.value);
			return root;
		}

		/// <summary>
		/// Terms are read in the archetype's original language when the setting says so, otherwise in
		/// the language of the user's culture where the archetype has it.
		/// </summary>
		private string Language()
		{
			string original = _archetype.original_language.code_string;
			// Without term definitions there is no other language to pick.
			if (_useOriginalLanguage || _archetype.ontology.term_definitions == null)
				return original;
			// The two-letter name of the UI culture, e.g. "de" for de-DE, is taken only if a
			// definition set is in exactly that language.
			string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			foreach (AM.CodeDefinitionSet set in _archetype.ontology.term_definitions)
			{
				if (set.language == culture)
					return culture;
			}
			return original;
		}

		private Bindings ReadBindings()
		{
			Bindings bindings = new Bindings();
			// An archetype without term bindings yields an empty Bindings, never null.
			if (_archetype.ontology.term_bindings != null)
			{
				foreach (AM.TermBindingSet set in _archetype.ontology.term_bindings)
				{
					// Bindings.Add writes through the indexer, so a code bound in several sets
					// keeps the last binding read.
					foreach (AM.TERM_BINDING_ITEM item in set.items ?? new AM.TERM_BINDING_ITEM[0])
						bindings.Add(item.code, new CODE_PHRASE(item.value.code_string, item.value.terminology_id.value));
				}
			}
			return bindings;
		}

		private AM.ARCHETYPE_TERM Term(string a_code)
		{
			// Only the definition set in _language is searched; a code missing there yields null,
			// not a term from another language.
			if (a_code == null || _archetype.ontology.term_definitions == null)
				return null;
			foreach (AM.CodeDefinitionSet set in _archetype.ontology.term_definitions)
			{
				if (set.language != _language || set.items == null)
					continue;
				foreach (AM.ARCHETYPE_TERM term in set.items)
				{
					if (term.code == a_code)
						return term;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null when the term or the item is missing; the callers here ask for the "text"
		/// item.
		/// </summary>
		private static string TermItem(AM.ARCHETYPE_TERM a_term, string a_id)
		{
			if (a_term != null && a_term.items != null)
			{
				foreach (AM.StringDictionaryItem item in a_term.items)
				{
					if (item.id == a_id)
						return item.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// A missing interval gives the caller's default. An unbounded lower bound becomes 0 and an
		/// unbounded upper bound "*", so lower 1 with no upper gives "1..*".
		/// </summary>
		private static Occurrences MakeOccurrences(AM.IntervalOfInteger a_interval, string a_default)
		{
			if (a_interval == null)
				return new Occurrences(a_default);
			return new Occurrences(string.Format(CultureInfo.InvariantCulture, "{0}..{1}",
				a_interval.lower_unbounded ? 0 : a_interval.lower,
				a_interval.upper_unbounded ? "*" : a_interval.upper.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>The object a complex object constraint stands for, of the class its reference model type names.</summary>
		private EHR_OBJECT Make(AM.C_OBJECT a_constraint)
		{
			// New throws NotSupportedException for a type outside its list; slots and data values
			// are built elsewhere and never pass through here.
			EHR_OBJECT obj = New(a_constraint.rm_type_name);
			obj.NodeID = a_constraint.node_id;
			// Objects default to exactly once; MakeObject overwrites a root's occurrences.
			obj.Occurrences = MakeOccurrences(a_constraint.occurrences, "1..1");
			obj.Status = EHR_OBJECT.ObjectStatus.Prototype;
			AM.ARCHETYPE_TERM term = Term(a_constraint.node_id);
			// Name and Meaning both take the term's text; without a term in the chosen language,
			// neither is set here.
			if (term != null)
			{
				obj.Name = new DV_TEXT(TermItem(term, "text"));
				obj.Meaning = TermItem(term, "text");
			}
			AM.C_COMPLEX_OBJECT complex = a_constraint as AM.C_COMPLEX_OBJECT;
			if (complex != null && complex.attributes != null)
			{
				foreach (AM.C_ATTRIBUTE attribute in complex.attributes)
					SetAttribute(obj, attribute);
			}
			return obj;
		}

		private static EHR_OBJECT New(string a_rmType)
		{
			switch (a_rmType)
			{
				case "COMPOSITION": return new COMPOSITION();
				case "SECTION": return new SECTION();
				case "OBSERVATION": return new OBSERVATION();
				case "EVALUATION": return new EVALUATION();
				case "INSTRUCTION": return new INSTRUCTION();
				case "ACTIVITY": return new ACTIVITY();
				case "ACTION": return new ACTION();
				case "ADMIN_ENTRY": return new ADMIN_ENTRY();
				case "EVENT_CONTEXT": return new EVENT_CONTEXT();
				case "HISTORY": return new HISTORY();
				case "EVENT": return new EVENT();
				case "POINT_EVENT": return new POINT_EVENT();
				case "INTERVAL_EVENT": return new INTERVAL_EVENT();
				case "ITEM_TREE": return new ITEM_TREE();
				case "ITEM_LIST": return new ITEM_LIST();
				case "ITEM_SINGLE": return new ITEM_SINGLE();
				case "ITEM_TABLE": return new ITEM_TABLE();
				case "CLUSTER": return new CLUSTER();
				case "ELEMENT": return new ELEMENT();
				default: throw new NotSupportedException(a_rmType + " is not a class of an archetyped structure.");
			}
		}

		/// <summary>Sets one attribute of an object from its constraint: contained objects, slots or data values.</summary>
		private void SetAttribute(EHR_OBJECT a_object, AM.C_ATTRIBUTE a_attribute)
		{
			AM.C_OBJECT[] children = a_attribute.children ?? new AM.C_OBJECT[0];
			string name = a_attribute.rm_attribute_name;
			// The checks run in order and each returns at once. An element's value and null
			// flavour, a composition's category, an event context's setting and any object's name
			// take data values; only the remaining attributes are treated as containment.
			ELEMENT element = a_object as ELEMENT;
			if (element != null && name == "value")
			{
				element.DataValue = MakeDataValue(children);
				return;
			}
			if (element != null && name == "null_flavour")
			{
				element.NullFlavor = (DV_CODED_TEXT)MakeDataValue(children);
				return;
			}
			if (name == "category" && a_object is COMPOSITION)
			{
				((COMPOSITION)a_object).Category = (DV_CODED_TEXT)MakeDataValue(children);
				return;
			}
			if (name == "setting" && a_object is EVENT_CONTEXT)
			{
				((EVENT_CONTEXT)a_object).Setting = (DV_CODED_TEXT)MakeDataValue(children);
				return;
			}
			if (name == "name")
			{
				DATA_VALUE nameValue = MakeDataValue(children);
				// A name constraint replaces the term's name only when it lists fixed texts; an
				// open DV_TEXT name leaves the archetype term's text in place.
				if (nameValue is DV_TEXT && ((DV_TEXT)nameValue).AllowedValues.Count > 0)
					a_object.Name = (DV_TEXT)nameValue;
				return;
			}

			// A null list means a single-valued attribute, so each complex child goes to SetSingle
			// instead of a list.
			IEhrList list = Container(a_object, name);
			foreach (AM.C_OBJECT child in children)
			{
				AM.ARCHETYPE_SLOT slot = child as AM.ARCHETYPE_SLOT;
				if (slot != null)
				{
					AddSlot(a_object, name, list, slot);
					continue;
				}
				// Primitive children carry no structure and are skipped.
				if (!(child is AM.C_COMPLEX_OBJECT))
					continue;
				EHR_OBJECT part = Make(child);
				if (list != null)
					list.AddItem(part);
				else
					SetSingle(a_object, name, part);
			}
			// Cardinality is set only on lists of multiple attributes that declare one.
			AM.C_MULTIPLE_ATTRIBUTE multiple = a_attribute as AM.C_MULTIPLE_ATTRIBUTE;
			if (list != null && multiple != null && multiple.cardinality != null)
				list.Cardinality = MakeOccurrences(multiple.cardinality.interval, "0..*");
		}

		/// <summary>The list of an object's multiple-valued attribute, or null for a single-valued one.</summary>
		private static IEhrList Container(EHR_OBJECT a_object, string a_attribute)
		{
			if (a_object is COMPOSITION && a_attribute == "content") return ((COMPOSITION)a_object).Content;
			if (a_object is SECTION && a_attribute == "items") return ((SECTION)a_object).Items;
			if (a_object is CLUSTER && a_attribute == "items") return ((CLUSTER)a_object).Items;
			// Any item structure returns its Items whatever the attribute is called, so both
			// ITEM_SINGLE's item and ITEM_TREE's items land in the list.
			if (a_object is ITEM_STRUCTURE) return ((ITEM_STRUCTURE)a_object).Items;
			if (a_object is HISTORY && a_attribute == "events") return ((HISTORY)a_object).Events;
			if (a_object is INSTRUCTION && a_attribute == "activities") return ((INSTRUCTION)a_object).Activities;
			// Any other pairing is single-valued.
			return null;
		}

		private static void SetSingle(EHR_OBJECT a_object, string a_attribute, EHR_OBJECT a_part)
		{
			// Parent and path prefix are set before the switch, so they hold even when no case
			// matches and no property takes the part.
			a_part.Parent = a_object;
			a_part.PathPrefix = a_attribute;
			switch (a_attribute)
			{
				case "context": ((COMPOSITION)a_object).Context = (EVENT_CONTEXT)a_part; break;
				case "other_context": ((EVENT_CONTEXT)a_object).OtherContext = (ITEM_STRUCTURE)a_part; break;
				case "protocol": ((CARE_ENTRY)a_object).Protocol = (ITEM_STRUCTURE)a_part; break;
				case "description":
					// A description belongs to an ACTION or, in every other case, to an ACTIVITY.
					if (a_object is ACTION) ((ACTION)a_object).Description = (ITEM_STRUCTURE)a_part;
					else ((ACTIVITY)a_object).Description = (ITEM_STRUCTURE)a_part;
					break;
				case "summary": ((HISTORY)a_object).Summary = (ITEM_STRUCTURE)a_part; break;
				case "state": ((EVENT)a_object).State = (ITEM_STRUCTURE)a_part; break;
				case "data":
					// Data is a HISTORY on an observation, and an item structure on an evaluation,
					// an admin entry or, otherwise, an event.
					if (a_object is OBSERVATION) ((OBSERVATION)a_object).Data = (HISTORY)a_part;
					else if (a_object is EVALUATION) ((EVALUATION)a_object).Data = (ITEM_STRUCTURE)a_part;
					else if (a_object is ADMIN_ENTRY) ((ADMIN_ENTRY)a_object).Data = (ITEM_STRUCTURE)a_part;
					else ((EVENT)a_object).Data = (ITEM_STRUCTURE)a_part;
					break;
			}
		}

		/// <summary>
		/// A slot of a list, or a structure slot standing as the single value of an attribute; the
		/// slot's class is the reference model type it admits, its patterns the archetype ids.
		/// </summary>
		private void AddSlot(EHR_OBJECT a_object, string a_attribute, IEhrList a_list, AM.ARCHETYPE_SLOT a_slot)
		{
			CONSTRAINT_SLOT constraint;
			// Inside a list, a SLOT joins the list's slots with default 0..*. A single-valued
			// attribute gets a StructureSlot, assigned through SetSingle, with default 0..1.
			if (a_list != null)
			{
				SLOT slot = new SLOT();
				slot.NodeID = a_slot.node_id;
				slot.SlotName = TermItem(Term(a_slot.node_id), "text");
				slot.Occurrences = MakeOccurrences(a_slot.occurrences, "0..*");
				a_list.Slots.Add(slot);
				constraint = slot.Constraint;
			}
			else
			{
				StructureSlot structureSlot = new StructureSlot();
				structureSlot.NodeID = a_slot.node_id;
				structureSlot.Occurrences = MakeOccurrences(a_slot.occurrences, "0..1");
				structureSlot.Status = EHR_OBJECT.ObjectStatus.Prototype;
				SetSingle(a_object, a_attribute, structureSlot);
				constraint = structureSlot.Constraint;
			}
			// Underscores are dropped only to recognise ADMIN_ENTRY in either spelling. Any other
			// type name must match a SlotClasses member exactly, or Enum.Parse throws
			// ArgumentException.
			constraint.Class = (CONSTRAINT_SLOT.SlotClasses)Enum.Parse(typeof(CONSTRAINT_SLOT.SlotClasses), a_slot.rm_type_name.Replace("_", "") == "ADMINENTRY" ? "ADMIN_ENTRY" : a_slot.rm_type_name);
			AddPatterns(constraint.Include, a_slot.includes);
			AddPatterns(constraint.Exclude, a_slot.excludes);
		}

		private static void AddPatterns(List<Regex> a_patterns, AM.ASSERTION[] a_assertions)
		{
			if (a_assertions == null)
				return;
			foreach (AM.ASSERTION assertion in a_assertions)
			{
				// Assertions not in the matches {/…/} form are skipped; a null expression is
				// matched as empty text.
				Match m = _slotPattern.Match(assertion.string_expression ?? "");
				// The captured text is compiled as it stands into the slot's include or exclude
				// list.
				if (m.Success)
					a_patterns.Add(new Regex(m.Groups["pattern"].Value));
			}
		}

		/// <summary>The data value an element or coded attribute holds: one type, or a choice of several.</summary>
		private DATA_VALUE MakeDataValue(AM.C_OBJECT[] a_children)
		{
			// No children gives an unconstrained DATA_VALUE, one child gives its own type, and
			// several give a CONSTRAINT_MULTIPLE offering each as a choice.
			if (a_children.Length == 0)
				return new DATA_VALUE();
			if (a_children.Length == 1)
				return MakeValue(a_children[0]);
			CONSTRAINT_MULTIPLE choice = new CONSTRAINT_MULTIPLE();
			foreach (AM.C_OBJECT child in a_children)
				choice.Add(MakeValue(child));
			return new DATA_VALUE(choice);
		}

		private DATA_VALUE MakeValue(AM.C_OBJECT a_constraint)
		{
			// The constraint's class is tested before rm_type_name, so the specialised quantity,
			// ordinal and code phrase constraints get their detailed builders. The switch below
			// handles the rest by type name.
			AM.C_DV_QUANTITY quantity = a_constraint as AM.C_DV_QUANTITY;
			if (quantity != null)
				return MakeQuantity(quantity);
			AM.C_DV_ORDINAL ordinal = a_constraint as AM.C_DV_ORDINAL;
			if (ordinal != null)
				return MakeOrdinal(ordinal);
			AM.C_CODE_PHRASE code = a_constraint as AM.C_CODE_PHRASE;
			if (code != null)
				return MakeCodedText(code);
			switch (a_constraint.rm_type_name)
			{
				case "DV_TEXT":
					// the texts an archetype limits the value to are its allowed values
					CONSTRAINT_TEXT text = new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.Text);
					AM.C_PRIMITIVE_OBJECT value = Child(a_constraint, "value") as AM.C_PRIMITIVE_OBJECT;
					AM.C_STRING strings = value == null ? null : value.item as AM.C_STRING;
					// Without a C_STRING list the text stays free; otherwise each listed string
					// becomes an allowed value.
					foreach (string allowed in strings == null || strings.list == null ? new string[0] : strings.list)
						text.AllowedValues.Add(new DV_TEXT(allowed));
					return new DV_TEXT(text);
				case "DV_CODED_TEXT":
					AM.C_CODE_PHRASE definingCode = Child(a_constraint, "defining_code") as AM.C_CODE_PHRASE;
					// Without a defining code, the coded text carries no constraint.
					return definingCode == null ? new DV_CODED_TEXT() : MakeCodedText(definingCode);
				case "DV_QUANTITY": return new DV_QUANTITY();
				case "DV_COUNT":
					CONSTRAINT_COUNT count = new CONSTRAINT_COUNT();
					AM.C_PRIMITIVE_OBJECT magnitude = Child(a_constraint, "magnitude") as AM.C_PRIMITIVE_OBJECT;
					AM.C_INTEGER range = magnitude == null ? null : magnitude.item as AM.C_INTEGER;
					// Only an integer range on magnitude sets limits; for example, 0 to 10 becomes
					// "0..10".
					if (range != null && range.range != null)
						count.SetLimitsFromString(Range(range.range));
					return new DV_COUNT(count);
				case "DV_BOOLEAN": return new DV_BOOLEAN();
				case "DV_DATE_TIME": return new DV_DATE_TIME();
				// Dates and times reuse DV_DATE_TIME with a pattern constraint.
				case "DV_DATE": return new DV_DATE_TIME(new CONSTRAINT_DATE_TIME("yyyy-??-??"));
				case "DV_TIME": return new DV_DATE_TIME(new CONSTRAINT_DATE_TIME("??:??:??"));
				case "DV_DURATION": return new DV_DURATION();
				case "DV_PROPORTION": return new DV_PROPORTION();
				case "DV_MULTIMEDIA": return new DV_MULTIMEDIA();
				case "DV_URI": return new DV_URI();
				case "DV_EHR_URI": return new DV_EHR_URI();
				case "DV_IDENTIFIER": return new DV_IDENTIFIER();
				case "DV_PARSABLE": return new DV_PARSABLE();
				case "DV_ORDINAL": return new DV_ORDINAL();
				// Unlisted types fall back to an unconstrained DATA_VALUE rather than throwing.
				default: return new DATA_VALUE();
			}
		}

		private static AM.C_OBJECT Child(AM.C_OBJECT a_constraint, string a_attribute)
		{
			AM.C_COMPLEX_OBJECT complex = a_constraint as AM.C_COMPLEX_OBJECT;
			if (complex == null || complex.attributes == null)
				return null;
			foreach (AM.C_ATTRIBUTE attribute in complex.attributes)
			{
				// Only the first child of the named attribute counts; an attribute with no
				// children is passed over.
				if (attribute.rm_attribute_name == a_attribute && attribute.children != null && attribute.children.Length > 0)
					return attribute.children[0];
			}
			return null;
		}

		private static string Range(AM.Interval a_interval)
		{
			AM.IntervalOfInteger i = a_interval as AM.IntervalOfInteger;
			AM.IntervalOfReal r = a_interval as AM.IntervalOfReal;
			// Unlike MakeOccurrences, an unbounded lower bound is written "*". Real bounds use the
			// invariant culture, so 0.5 with no upper bound gives "0.5..*" in any locale.
			string lower = a_interval.lower_unbounded ? "*" : (i != null ? i.lower.ToString(CultureInfo.InvariantCulture) : r.lower.ToString(CultureInfo.InvariantCulture));
			string upper = a_interval.upper_unbounded ? "*" : (i != null ? i.upper.ToString(CultureInfo.InvariantCulture) : r.upper.ToString(CultureInfo.InvariantCulture));
			return lower + ".." + upper;
		}

		/// <summary>
		/// A coded text: with codes of the archetype (local) or of the openEHR terminology, the list
		/// of those codes and their texts; with another terminology, a constraint to that terminology.
		/// </summary>
		private DV_CODED_TEXT MakeCodedText(AM.C_CODE_PHRASE a_code)
		{
			// terminology_id wins; the plain terminology field is the fallback.
			string terminology = a_code.terminology_id == null ? a_code.terminology : a_code.terminology_id.value;
			CONSTRAINT_TEXT constraint = new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.Coded);
			constraint.TerminologyId = terminology;
			// With no code list, any code of that terminology is allowed, marked as type
			// Terminology.
			if (a_code.code_list == null || a_code.code_list.Length == 0)
			{
				constraint.TextType = CONSTRAINT_TEXT.TextConstraintType.Terminology;
				return new DV_CODED_TEXT(constraint);
			}
			foreach (string code in a_code.code_list)
				constraint.AllowedValues.Add(new DV_CODED_TEXT(CodeText(terminology, code), new CODE_PHRASE(code, terminology)));
			// Lists from an external terminology are marked TermSetOnly; local and openehr lists
			// stay Coded.
			if (terminology != "local" && terminology != "openehr")
				constraint.TextType = CONSTRAINT_TEXT.TextConstraintType.TermSetOnly;
			return new DV_CODED_TEXT(constraint);
		}

		private string CodeText(string a_terminology, string a_code)
		{
			// A code with no text in the chosen language falls back to the code itself.
			if (a_terminology == "local")
				return TermItem(Term(a_code), "text") ?? a_code;
			if (a_terminology == "openehr")
				return _terminology.RubricForCode(a_code, _language) ?? a_code;
			return a_code;
		}

		private DV_QUANTITY MakeQuantity(AM.C_DV_QUANTITY a_quantity)
		{
			CONSTRAINT_QUANTITY constraint = new CONSTRAINT_QUANTITY();
			if (a_quantity.property != null)
			{
				// the openEHR property codes are named in the designer's property and unit table, where
				// the designer has set its terminology folder (a record's composer has none)
				DataRow[] property = openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory == null ? new DataRow[0] :
					openEHRTerminologySupport.openEhrTerminology.Instance.PhysicalPropertiesTable.Select(string.Format("openEHR = {0}", a_quantity.property.code_string));
				// Without a matching table row, the property's text is its code string.
				constraint.PhysicalProperty = new DV_CODED_TEXT(property.Length > 0 ? (string)property[0]["Text"] : a_quantity.property.code_string,
					new CODE_PHRASE(a_quantity.property.code_string, a_quantity.property.terminology_id.value));
			}
			foreach (AM.C_QUANTITY_ITEM item in a_quantity.list ?? new AM.C_QUANTITY_ITEM[0])
			{
				CONSTRAINT_QUANTITY_UNIT unit = new CONSTRAINT_QUANTITY_UNIT();
				unit.Unit = item.units;
				// A unit without a magnitude keeps no limits.
				if (item.magnitude != null)
					unit.SetLimitsFromString(Range(item.magnitude));
				// Units are keyed by name, so a unit listed twice keeps its last constraint.
				constraint.AllowedUnits[item.units] = unit;
			}
			return new DV_QUANTITY(constraint);
		}

		private DV_ORDINAL MakeOrdinal(AM.C_DV_ORDINAL a_ordinal)
		{
			CONSTRAINT_ORDINAL constraint = new CONSTRAINT_ORDINAL();
			foreach (AM.ORDINAL item in a_ordinal.list ?? new AM.ORDINAL[0])
			{
				AM.CODE_PHRASE symbol = item.symbol.defining_code;
				DV_ORDINAL value = new DV_ORDINAL();
				// Each ordinal is written as value|terminology::code|text| and parsed back; for
				// example, 1, local, at0003 and text Mild give "1|local::at0003|Mild|".
				value.SetFromString(string.Format(CultureInfo.InvariantCulture, "{0}|{1}::{2}|{3}|", item.value,
					symbol.terminology_id.value, symbol.code_string, CodeText(symbol.terminology_id.value, symbol.code_string)));
				constraint.AllowableValues.Add(value);
			}
			return new DV_ORDINAL(constraint);
		}
	}
}
