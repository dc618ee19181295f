namespace TalroTor.OpenEhrV1.Paths {
    using System.Collections;
    using System.Text.RegularExpressions;
    
    
    internal partial class PathPatternRunner1 : TalroTor.OpenEhrV1.Support.Assumed.InterpretedRegexRunner {
        
        /// <summary>
        /// Called for each candidate start position. The pattern opens with ^ and Multiline is not
        /// set, so a match can only begin at the start of the searched text, and any other position
        /// is dismissed here without running the pattern.
        /// </summary>
        protected override bool FindFirstChar() {
            if ((this.runtextpos > this.runtextbeg)) {
                // Moving runtextpos to runtextend and returning false tells the scan loop that no
                // start positions remain, so a failed attempt at the start ends the search. For "
                // /a" the attempt at index 0 fails on the space and index 1 is never tried, which
                // is the result ^ would give anyway, but without running the pattern again.
                this.runtextpos = this.runtextend;
                return false;
            }
            // At the start of the text, runtextpos stays where it is and the full pattern runs
            // from there.
            return true;
        }
        
        /// <summary>
        /// Sets runtrackcount, which RegexRunner uses to size its backtracking and group stacks at
        /// the start. Those stacks grow when a match needs more room, so this value affects
        /// allocation and not which strings match.
        /// </summary>
        protected override void InitTrackCount() {
            this.runtrackcount = 1157;
        }
    }
    
    internal class PathPatternFactory1 : RegexRunnerFactory {
        
        /// <summary>
        /// Returns a new runner on each call, so each runner has its own positions and stacks.
        /// </summary>
        protected override RegexRunner CreateInstance() {
            return new PathPatternRunner1();
        }
    }
    
    /// <summary>
    /// A Regex whose pattern, options and group tables are fixed in its constructor; callers pass
    /// no pattern or options.
    /// </summary>
    public class PathPattern : Regex {
        
        /// <summary>
        /// constructor
        /// </summary>
        public PathPattern() {
            // Anchored as ^(...)+$, so the whole input must be steps. A predicate holds a left
            // expression followed by any number of and/or/not/comma joins, each to a right
            // expression. An expression is one of these: a path compared with =, !=, <, >, <= or
            // >= to a quoted string, integer, true/false or decimal; a "matches {/re/}" test; a
            // node id such as at0001; an archetype id such as a-b-c.d.v1; a bare position such as
            // 2; or a quoted name. Paths inside a step's predicate may carry one more level of
            // predicates, and the paths at that inner level must be plain.
            pattern = "^((?<path_part>(((?<pathPartAttribute>(\\.)|(//\\*)|(/\\*))|/?(?<pathPartAttribute>[a-z_]+)))(\\[(?<predicate>((?<genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<fullPath>((?<path_part>((?<anyAttribute>(//\\*)|(/\\*))|/?(?<attribute>[a-z_]+))(\\[(?<predicate>((?<genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*(?<rightSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))\\])*))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*(?<rightSimpleExpr>(?<predicate_expre>((?<fullPath>((?<path_part>((?<anyAttribute>(//\\*)|(/\\*))|/?(?<attribute>[a-z_]+))(\\[(?<predicate>((?<genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*(?<rightSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))\\])*))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))\\])*))+$";
            // Singleline lets the .* in a {/.../} test match across line breaks. IgnoreCase is not
            // set, so step names must be lowercase and only the listed spellings of true/false and
            // the join words are accepted: "/Data" fails, while "/a[flag=TRUE]" matches.
            this.roptions = ((RegexOptions)(RegexOptions.Singleline | RegexOptions.CultureInvariant));
            this.factory = new PathPatternFactory1();
            // Maps each group name to its number. Numbered groups are keyed by their number
            // written as text, and the 25 named groups use 135 to 159. A name that appears several
            // times in the pattern, such as path_part, has a single entry, so every occurrence
            // feeds one Group whose Captures list them in order.
            this.capnames = new Hashtable();
            this.capnames.Add("82", 82);
            this.capnames.Add("92", 92);
            this.capnames.Add("107", 107);
            this.capnames.Add("100", 100);
            this.capnames.Add("17", 17);
            this.capnames.Add("128", 128);
            this.capnames.Add("12", 12);
            this.capnames.Add("22", 22);
            this.capnames.Add("32", 32);
            this.capnames.Add("42", 42);
            this.capnames.Add("52", 52);
            this.capnames.Add("62", 62);
            this.capnames.Add("72", 72);
            this.capnames.Add("predicate_expre", 140);
            this.capnames.Add("27", 27);
            this.capnames.Add("37", 37);
            this.capnames.Add("47", 47);
            this.capnames.Add("57", 57);
            this.capnames.Add("67", 67);
            this.capnames.Add("77", 77);
            this.capnames.Add("89", 89);
            this.capnames.Add("99", 99);
            this.capnames.Add("132", 132);
            this.capnames.Add("111", 111);
            this.capnames.Add("19", 19);
            this.capnames.Add("29", 29);
            this.capnames.Add("39", 39);
            this.capnames.Add("49", 49);
            this.capnames.Add("59", 59);
            this.capnames.Add("69", 69);
            this.capnames.Add("79", 79);
            this.capnames.Add("attribute", 143);
            this.capnames.Add("genericExpr", 138);
            this.capnames.Add("83", 83);
            this.capnames.Add("93", 93);
            this.capnames.Add("110", 110);
            this.capnames.Add("133", 133);
            this.capnames.Add("8", 8);
            this.capnames.Add("9", 9);
            this.capnames.Add("13", 13);
            this.capnames.Add("23", 23);
            this.capnames.Add("33", 33);
            this.capnames.Add("43", 43);
            this.capnames.Add("53", 53);
            // Group 0 is the whole match. Without Multiline, $ also matches before a final
            // newline, so "/a\n" succeeds with group 0 equal to "/a".
            this.capnames.Add("0", 0);
            this.capnames.Add("1", 1);
            this.capnames.Add("leftSimpleExpr", 139);
            this.capnames.Add("3", 3);
            this.capnames.Add("4", 4);
            this.capnames.Add("5", 5);
            this.capnames.Add("6", 6);
            this.capnames.Add("7", 7);
            this.capnames.Add("73", 73);
            this.capnames.Add("2", 2);
            this.capnames.Add("109", 109);
            // intCriteria is tried before doubleCriteria, and > is listed before >=. For
            // "/a[n>=1.5]", > matches first, but no criterion can start with "=", so backtracking
            // picks >=. Then \d+ takes "1", "." cannot begin ] or a join word, and backtracking
            // hands "1.5" to doubleCriteria.
            this.capnames.Add("doubleCriteria", 150);
            this.capnames.Add("126", 126);
            this.capnames.Add("85", 85);
            this.capnames.Add("95", 95);
            this.capnames.Add("134", 134);
            this.capnames.Add("117", 117);
            this.capnames.Add("boolCriteria", 149);
            this.capnames.Add("45", 45);
            this.capnames.Add("124", 124);
            // path_part collects steps from every nesting level. For
            // "/data[at0001]/items[name/value='x']" its captures are "/data", "/items", "name" and
            // "/value", with stringCriteria "x" and node_id "at0001".
            this.capnames.Add("path_part", 135);
            this.capnames.Add("123", 123);
            this.capnames.Add("predicate", 137);
            this.capnames.Add("94", 94);
            this.capnames.Add("120", 120);
            this.capnames.Add("predicate_path", 144);
            this.capnames.Add("14", 14);
            this.capnames.Add("24", 24);
            this.capnames.Add("34", 34);
            this.capnames.Add("44", 44);
            this.capnames.Add("54", 54);
            this.capnames.Add("64", 64);
            // A predicate that is only a quoted string, as in "/a['x']", reaches shortCutName
            // after every earlier alternative fails. Its unquoted text also lands in
            // stringCriteria, the group that comparison values use.
            this.capnames.Add("shortCutName", 157);
            this.capnames.Add("86", 86);
            this.capnames.Add("96", 96);
            this.capnames.Add("115", 115);
            this.capnames.Add("125", 125);
            this.capnames.Add("116", 116);
            this.capnames.Add("matchesExpr", 151);
            this.capnames.Add("stringCriteria", 147);
            this.capnames.Add("84", 84);
            this.capnames.Add("78", 78);
            this.capnames.Add("predicate_path_operator", 145);
            this.capnames.Add("archetype_id", 155);
            this.capnames.Add("predicate_criteria", 146);
            this.capnames.Add("80", 80);
            this.capnames.Add("90", 90);
            this.capnames.Add("102", 102);
            this.capnames.Add("103", 103);
            this.capnames.Add("113", 113);
            this.capnames.Add("74", 74);
            this.capnames.Add("108", 108);
            this.capnames.Add("10", 10);
            this.capnames.Add("20", 20);
            this.capnames.Add("30", 30);
            this.capnames.Add("40", 40);
            this.capnames.Add("50", 50);
            this.capnames.Add("60", 60);
            this.capnames.Add("70", 70);
            this.capnames.Add("121", 121);
            this.capnames.Add("15", 15);
            this.capnames.Add("25", 25);
            this.capnames.Add("35", 35);
            this.capnames.Add("pathPartAttribute", 136);
            this.capnames.Add("55", 55);
            this.capnames.Add("65", 65);
            this.capnames.Add("75", 75);
            this.capnames.Add("101", 101);
            this.capnames.Add("position", 156);
            this.capnames.Add("112", 112);
            this.capnames.Add("129", 129);
            this.capnames.Add("fullPath", 141);
            this.capnames.Add("119", 119);
            this.capnames.Add("127", 127);
            this.capnames.Add("archetype_node_id", 153);
            this.capnames.Add("114", 114);
            this.capnames.Add("105", 105);
            this.capnames.Add("104", 104);
            this.capnames.Add("63", 63);
            // For "at0000.1", the four-digit branch first takes "at0000". The "." then fails
            // against ], so backtracking switches to the dotted form: "0000", no ".0" parts, then
            // ".1".
            this.capnames.Add("node_id", 154);
            this.capnames.Add("81", 81);
            this.capnames.Add("91", 91);
            this.capnames.Add("48", 48);
            this.capnames.Add("intCriteria", 148);
            this.capnames.Add("11", 11);
            this.capnames.Add("21", 21);
            this.capnames.Add("31", 31);
            this.capnames.Add("41", 41);
            this.capnames.Add("51", 51);
            this.capnames.Add("61", 61);
            this.capnames.Add("71", 71);
            this.capnames.Add("regex_pattern", 152);
            this.capnames.Add("16", 16);
            this.capnames.Add("26", 26);
            this.capnames.Add("36", 36);
            this.capnames.Add("46", 46);
            this.capnames.Add("56", 56);
            this.capnames.Add("66", 66);
            this.capnames.Add("76", 76);
            this.capnames.Add("88", 88);
            this.capnames.Add("98", 98);
            this.capnames.Add("122", 122);
            this.capnames.Add("106", 106);
            // Each join word, including ",", is captured here in order. "not" occupies the same
            // slot between two expressions as and/or.
            this.capnames.Add("predicate_bool_operator", 158);
            this.capnames.Add("18", 18);
            this.capnames.Add("28", 28);
            this.capnames.Add("38", 38);
            this.capnames.Add("anyAttribute", 142);
            this.capnames.Add("58", 58);
            this.capnames.Add("68", 68);
            this.capnames.Add("rightSimpleExpr", 159);
            this.capnames.Add("87", 87);
            this.capnames.Add("97", 97);
            this.capnames.Add("131", 131);
            this.capnames.Add("130", 130);
            this.capnames.Add("118", 118);
            // Indexed by group number and gives the name reported for that group. Entries 0 to 134
            // are the numbers as text, and from 135 on they follow the named groups, so
            // capslist[135] is "path_part" and capslist[159] is "rightSimpleExpr". This table and
            // capnames must agree, or name-to-number and number-to-name lookups would contradict
            // each other.
            this.capslist = new string[] {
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
                    "134",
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
                    "rightSimpleExpr"};
            // Total group count: 135 numbered plus 25 named gives 160, one more than the highest
            // number, 159.
            this.capsize = 160;
            // Runs after the pattern, options, factory and both group tables have been assigned.
            this.InitializeReferences();
        }
    }
}
