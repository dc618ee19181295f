using System.Text.RegularExpressions;
using System.Collections;

#pragma warning disable 618



namespace TalroTor.OpenEhrV1.Paths
{
	/// <summary>
	/// Runner driving the matcher for PathPartPattern. Only the start-position scan and the
	/// backtrack stack size are overridden here; matching itself comes from the base class.
	/// </summary>
	internal class PathPartPatternRunner2 : TalroTor.OpenEhrV1.Support.Assumed.InterpretedRegexRunner
	{
		/// <summary>
		/// Moves runtextpos to the first index at or after it whose character passes CharInClass
		/// with the class string below. It returns false when no such index exists before
		/// runtextend. For example, if the first accepted character is two places past runtextpos,
		/// the loop reads three characters, leaves pos one past it, and the decrement afterwards
		/// puts it back on that character.
		/// </summary>
		protected override bool FindFirstChar()
		{
			int pos = base.runtextpos;
			string str = base.runtext;
			// num counts the characters still unread. When runtextpos is already at runtextend it
			// is 0, so the method returns false without moving runtextpos.
			int num = base.runtextend - pos;
			if (num > 0)
			{
				// pos is incremented on every test, so when the loop exits it points one past the
				// accepted character.
				while (!CharInClass(str[pos++], "\0\x0006\0.0_`a{"))
				{
					if (--num <= 0)
					{
						// When the scan runs out, runtextpos is left at runtextend rather than at
						// the original position.
						base.runtextpos = pos;
						return false;
					}
				}
				// Steps back onto the accepted character so that matching starts there and not one
				// position later.
				pos--;
				base.runtextpos = pos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// RegexRunner takes runtrackcount (0x481, which is 1153) as the starting size of its
		/// backtracking storage for this pattern.
		/// </summary>
		protected override void InitTrackCount()
		{
			base.runtrackcount = 0x481;
		}
	}
	
	/// <summary>
	/// The Regex base class calls CreateInstance whenever it needs a runner. Every match made
	/// through PathPartPattern is therefore driven by PathPartPatternRunner2.
	/// </summary>
	internal class PathPartPatternFactory2 : RegexRunnerFactory
	{
		protected override RegexRunner CreateInstance()
		{
			return new PathPartPatternRunner2();
		}
	}
	
	
	/// <summary>
	/// Callers construct it with no arguments and use the inherited Regex methods. Because group
	/// names repeat inside the pattern, a name such as path_part or predicate gathers captures from
	/// both the outer segment and any nested paths.
	/// </summary>
	public class PathPartPattern : Regex
	{
		/// <summary>
		/// The constructor takes no pattern argument. The pattern, options and capture tables are
		/// all fixed here, and InitializeReferences runs last, after all of them are set.
		/// </summary>
		public PathPartPattern()
		{
			// An outer predicate can compare a fullPath, which is path parts with their own
			// "[...]" predicates, against a criterion. Those inner predicates allow only plain
			// predicate_path comparisons, so the grammar does not recurse further. Alternatives
			// are tried in order and backtracking settles ambiguities. In "[value>=1.5]", ">"
			// matches first, then fails because "=" cannot start a criterion, so ">=" is tried.
			// After that, intCriteria takes "1", fails at ".", and doubleCriteria takes "1.5". A
			// predicate "[2]" fails the path, matches and node-id branches and ends as position
			// "2". A predicate "[at0001]" yields archetype_node_id and node_id "at0001". Only the
			// leading segment yields pathPartAttribute, because nested segments use anyAttribute
			// or attribute.
			pattern = "(?<path_part>(((?<pathPartAttribute>(\\.)|(//\\*)|(/\\*))|/?(?<pathPartAttribute>[a-z_]+)))" +
				"(\\[(?<predicate>((?<genericExpr>" +
				"((?<leftSimpleExpr>(?<predicate_expre>" +
				"((?<fullPath>((?<path_part>((?<anyAttribute>(//\\*)|(/\\*))|/?(?<attribute>[a-z_]+))(\\[(?<predicate>((?<" +
				"genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))" +
				"+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'" +
				"|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)" +
				"|(?<doubleCriteria>[0-9]+[0-9.]*)))" +
				")|(?<matchesExpr>" +
				"(((?<predicate_path>" +
				"((/|//)?([a-z_]+))+)" +
				"\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))" +
				"|(?<archetype_node_id>" +
				"(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))" +
				"|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))" +
				"|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))" +
				"(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*" +
				"(?<rightSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*" +
				"(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|" +
				"(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|" +
				"(?<doubleCriteria>[0-9]+[0-9.]*))))" +
				"|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))" +
				"|(?<archetype_node_id>" +
				"(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))" +
				"|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|" +
				"(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))" +
				"\\])*))+)\\s*" +
				"(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'" +
				"|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*)))" +
				")|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)" +
				"\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>" +
				"at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|" +
				"(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|" +
				"(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))" +
				"(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*" +
				"(?<rightSimpleExpr>(?<predicate_expre>" +
				"((?<fullPath>((?<path_part>((?<anyAttribute>(//\\*)|(/\\*))|/?(?<attribute>[a-z_]+))(\\[(?<predicate>((?<genericExpr>" +
				"((?<leftSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)" +
				"\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'" +
				"|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)" +
				"|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/" +
				"(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>" +
				"at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))" +
				"|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+" +
				"(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&" +
				"()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*" +
				"(?<rightSimpleExpr>(?<predicate_expre>" +
				"((?<predicate_path>((/|//)?([a-z_]+))+)" +
				"\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'" +
				"|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|" +
				"(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?" +
				"(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|" +
				"(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|" +
				"(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))" +
				"\\])*))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*"+
				"(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|" +
				"(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))" +
				"|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>" +
				"(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))" +
				"|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))" +
				"|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))" +
				"\\])*)";
			
			// Singleline lets the ".*" inside regex_pattern run across line breaks. IgnoreCase is
			// not set, so attribute names must be lowercase and the word "matches" must be
			// lowercase. That is also why the boolean and logical-operator keywords list their
			// case variants explicitly.
			roptions = RegexOptions.Singleline | RegexOptions.CultureInvariant;
			
			factory = new PathPartPatternFactory2();
			
			// capnames maps each group name to its group number. Numbered groups keep their own
			// number as their name, while the 25 named groups take numbers 134 to 158. For
			// example, "predicate_expre" maps to 139.
			capnames = new Hashtable();
			capnames.Add("82", 82);
			capnames.Add("92", 92);
			capnames.Add("107", 107);
			capnames.Add("100", 100);
			capnames.Add("17", 17);
			capnames.Add("128", 128);
			capnames.Add("12", 12);
			capnames.Add("22", 22);
			capnames.Add("32", 32);
			capnames.Add("42", 42);
			capnames.Add("52", 52);
			capnames.Add("62", 62);
			capnames.Add("72", 72);
			capnames.Add("predicate_expre", 139);
			capnames.Add("27", 27);
			capnames.Add("37", 37);
			capnames.Add("47", 47);
			capnames.Add("57", 57);
			capnames.Add("67", 67);
			capnames.Add("77", 77);
			capnames.Add("89", 89);
			capnames.Add("99", 99);
			capnames.Add("132", 132);
			capnames.Add("111", 111);
			capnames.Add("19", 19);
			capnames.Add("29", 29);
			capnames.Add("39", 39);
			capnames.Add("49", 49);
			capnames.Add("59", 59);
			capnames.Add("69", 69);
			capnames.Add("79", 79);
			capnames.Add("attribute", 142);
			capnames.Add("genericExpr", 137);
			capnames.Add("83", 83);
			capnames.Add("93", 93);
			capnames.Add("110", 110);
			capnames.Add("133", 133);
			capnames.Add("8", 8);
			capnames.Add("9", 9);
			capnames.Add("13", 13);
			capnames.Add("23", 23);
			capnames.Add("33", 33);
			capnames.Add("43", 43);
			capnames.Add("53", 53);
			capnames.Add("0", 0);
			capnames.Add("1", 1);
			capnames.Add("leftSimpleExpr", 138);
			capnames.Add("3", 3);
			capnames.Add("4", 4);
			capnames.Add("5", 5);
			capnames.Add("6", 6);
			capnames.Add("7", 7);
			capnames.Add("73", 73);
			capnames.Add("2", 2);
			capnames.Add("109", 109);
			capnames.Add("doubleCriteria", 149);
			capnames.Add("126", 126);
			capnames.Add("85", 85);
			capnames.Add("95", 95);
			capnames.Add("117", 117);
			capnames.Add("boolCriteria", 148);
			capnames.Add("45", 45);
			capnames.Add("124", 124);
			capnames.Add("path_part", 134);
			capnames.Add("123", 123);
			capnames.Add("predicate", 136);
			capnames.Add("94", 94);
			capnames.Add("120", 120);
			capnames.Add("predicate_path", 143);
			capnames.Add("14", 14);
			capnames.Add("24", 24);
			capnames.Add("34", 34);
			capnames.Add("44", 44);
			capnames.Add("54", 54);
			capnames.Add("64", 64);
			capnames.Add("shortCutName", 156);
			capnames.Add("86", 86);
			capnames.Add("96", 96);
			capnames.Add("115", 115);
			capnames.Add("125", 125);
			capnames.Add("116", 116);
			capnames.Add("matchesExpr", 150);
			capnames.Add("stringCriteria", 146);
			capnames.Add("84", 84);
			capnames.Add("78", 78);
			capnames.Add("predicate_path_operator", 144);
			capnames.Add("archetype_id", 154);
			capnames.Add("predicate_criteria", 145);
			capnames.Add("80", 80);
			capnames.Add("90", 90);
			capnames.Add("102", 102);
			capnames.Add("103", 103);
			capnames.Add("113", 113);
			capnames.Add("74", 74);
			capnames.Add("108", 108);
			capnames.Add("10", 10);
			capnames.Add("20", 20);
			capnames.Add("30", 30);
			capnames.Add("40", 40);
			capnames.Add("50", 50);
			capnames.Add("60", 60);
			capnames.Add("70", 70);
			capnames.Add("121", 121);
			capnames.Add("15", 15);
			capnames.Add("25", 25);
			capnames.Add("35", 35);
			capnames.Add("pathPartAttribute", 135);
			capnames.Add("55", 55);
			capnames.Add("65", 65);
			capnames.Add("75", 75);
			capnames.Add("101", 101);
			capnames.Add("position", 155);
			capnames.Add("112", 112);
			capnames.Add("129", 129);
			capnames.Add("fullPath", 140);
			capnames.Add("119", 119);
			capnames.Add("127", 127);
			capnames.Add("archetype_node_id", 152);
			capnames.Add("114", 114);
			capnames.Add("105", 105);
			capnames.Add("104", 104);
			capnames.Add("63", 63);
			capnames.Add("node_id", 153);
			capnames.Add("81", 81);
			capnames.Add("91", 91);
			capnames.Add("48", 48);
			capnames.Add("intCriteria", 147);
			capnames.Add("11", 11);
			capnames.Add("21", 21);
			capnames.Add("31", 31);
			capnames.Add("41", 41);
			capnames.Add("51", 51);
			capnames.Add("61", 61);
			capnames.Add("71", 71);
			capnames.Add("regex_pattern", 151);
			capnames.Add("16", 16);
			capnames.Add("26", 26);
			capnames.Add("36", 36);
			capnames.Add("46", 46);
			capnames.Add("56", 56);
			capnames.Add("66", 66);
			capnames.Add("76", 76);
			capnames.Add("88", 88);
			capnames.Add("98", 98);
			capnames.Add("122", 122);
			capnames.Add("106", 106);
			capnames.Add("predicate_bool_operator", 157);
			capnames.Add("18", 18);
			capnames.Add("28", 28);
			capnames.Add("38", 38);
			capnames.Add("anyAttribute", 141);
			capnames.Add("58", 58);
			capnames.Add("68", 68);
			capnames.Add("rightSimpleExpr", 158);
			capnames.Add("87", 87);
			capnames.Add("97", 97);
			capnames.Add("131", 131);
			capnames.Add("130", 130);
			capnames.Add("118", 118);
			
			// capslist is the reverse of capnames: index i holds the name of group i. Entries 0 to
			// 133 are the numbered groups and entries 134 onward are the named groups in number
			// order, so capslist[139] is "predicate_expre". The two tables must be edited
			// together.
			capslist = new string[] {
				"0",
				"1",
				"2",
				"3",
				"4",
				"5",
				"6",
				"7",
				"8",
				"9",
				"10",
				"11",
				"12",
				"13",
				"14",
				"15",
				"16",
				"17",
				"18",
				"19",
				"20",
				"21",
				"22",
				"23",
				"24",
				"25",
				"26",
				"27",
				"28",
				"29",
				"30",
				"31",
				"32",
				"33",
				"34",
				"35",
				"36",
				"37",
				"38",
				"39",
				"40",
				"41",
				"42",
				"43",
				"44",
				"45",
				"46",
				"47",
				"48",
				"49",
				"50",
				"51",
				"52",
				"53",
				"54",
				"55",
				"56",
				"57",
				"58",
				"59",
				"60",
				"61",
				"62",
				"63",
				"64",
				"65",
				"66",
				"67",
				"68",
				"69",
				"70",
				"71",
				"72",
				"73",
				"74",
				"75",
				"76",
				"77",
				"78",
				"79",
				"80",
				"81",
				"82",
				"83",
				"84",
				"85",
				"86",
				"87",
				"88",
				"89",
				"90",
				"91",
				"92",
				"93",
				"94",
				"95",
				"96",
				"97",
				"98",
				"99",
				"100",
				"101",
				"102",
				"103",
				"104",
				"105",
				"106",
				"107",
				"108",
				"109",
				"110",
				"111",
				"112",
				"113",
				"114",
				"115",
				"116",
				"117",
				"118",
				"119",
				"120",
				"121",
				"122",
				"123",
				"124",
				"125",
				"126",
				"127",
				"128",
				"129",
				"130",
				"131",
				"132",
				"133",
				"path_part",
				"pathPartAttribute",
				"predicate",
				"genericExpr",
				"leftSimpleExpr",
				"predicate_expre",
				"fullPath",
				"anyAttribute",
				"attribute",
				"predicate_path",
				"predicate_path_operator",
				"predicate_criteria",
				"stringCriteria",
				"intCriteria",
				"boolCriteria",
				"doubleCriteria",
				"matchesExpr",
				"regex_pattern",
				"archetype_node_id",
				"node_id",
				"archetype_id",
				"position",
				"shortCutName",
				"predicate_bool_operator",
				"rightSimpleExpr"
			};
			
			// The count of capture slots is 134 numbered groups (0 to 133) plus 25 named groups,
			// giving 159. It must change whenever a group is added to the pattern or removed from
			// it.
			capsize = 159;
			
			
			// Runs after every field above has been assigned.
			InitializeReferences();
		}
	}
}
