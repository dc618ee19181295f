/*
 * Recognizes one square-bracketed path predicate, such as "[at0001]", "[3]" or "[name='x']", and
 * names the pieces it finds so callers can read them from match groups. PredicatePattern is a
 * Regex whose constructor fills the base class's pattern, options and group tables directly and
 * points it at PredicatePatternFactory3. That factory hands out PredicatePatternRunner3 objects,
 * whose FindFirstChar jumps to the next '[' before a match attempt, since the pattern's first
 * token is a literal '['. The pattern text, the two group tables and capsize all describe the same
 * set of groups, so they can only change together.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 164

namespace TalroTor.OpenEhrV1.Paths {
using System.Collections;
using System.Text.RegularExpressions;


    
  public class PredicatePattern : System.Text.RegularExpressions.Regex {

      
      /// <summary>
      /// Fills the protected Regex fields itself instead of passing the pattern to a base
      /// constructor, so nothing here parses the pattern text. Every table below must already agree
      /// with that text group for group.
      /// </summary>
      public PredicatePattern() {
          // Several alternatives succeed only through backtracking. For "[a>=5]" the operator
          // alternation tries > first, the criterion then fails on '=', and the engine retries
          // with >=. For "[a=3.5]" intCriteria takes "3", the closing bracket is not found at '.',
          // so doubleCriteria takes "3.5". For "[at0001.2]" the four-digit node_id alternative
          // takes "at0001" and fails at '.', and then the dotted alternative takes ".2". The
          // apostrophe is inside the string-criteria character class, so a quoted value may
          // contain apostrophes, and backtracking settles which quote closes it.
          this.pattern = "\\[(?<predicate>((?<genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<fullPath>((?<path_part>((?<anyAttribute>(//\\*)|(/\\*))|/?(?<attribute>[a-z_]+))(\\[(?<predicate>((?<genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*(?<rightSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))\\])*))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*(?<rightSimpleExpr>(?<predicate_expre>((?<fullPath>((?<path_part>((?<anyAttribute>(//\\*)|(/\\*))|/?(?<attribute>[a-z_]+))(\\[(?<predicate>((?<genericExpr>((?<leftSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'))(\\s*(?<predicate_bool_operator>and|And|AND|OR|or|Or|not|Not|NOT|,)\\s*(?<rightSimpleExpr>(?<predicate_expre>((?<predicate_path>((/|//)?([a-z_]+))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))\\])*))+)\\s*(?<predicate_path_operator>=|!=|>|<|>=|<=)\\s*(?<predicate_criteria>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\'|(?<intCriteria>\\d+)|(?<boolCriteria>True|TRUE|true|false|False|FALSE)|(?<doubleCriteria>[0-9]+[0-9.]*))))|(?<matchesExpr>(((?<predicate_path>((/|//)?([a-z_]+))+)\\s+matches\\s+)?(\\{/(?<regex_pattern>.*)/\\})))|(?<archetype_node_id>(?<node_id>at(\\d{4}|((\\d{4}|0)(\\.0)*(\\.[1-9]\\d*)+)))|(?<archetype_id>[a-zA-Z]+\\-[a-zA-Z]+\\-[a-zA-Z_]+\\.[a-zA-Z0-9_]+(\\-[a-zA-Z0-9_]+)*\\.v\\d+(\\.\\d+)*))|(?<position>\\d+)|(?<shortCutName>\\'(?<stringCriteria>(\\s*\\w*[.,;:|@&()'\"/\\\\\\*#+\\$?%-]*)+)\\')))*))))\\]";
          // Singleline lets the '.' in regex_pattern match line breaks, and because ".*" is greedy
          // it runs to the last "/}" that still lets the rest of the pattern match. IgnoreCase is
          // not set, so keywords match only in the casings spelled out in the pattern, and
          // attribute names only in lower case.
          this.roptions = System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant;
          // The base class obtains the runner for a match from this factory, which is how the
          // overrides in PredicatePatternRunner3 come into play.
          this.factory = new PredicatePatternFactory3();
          // Maps each group name to its number. Unnamed groups are listed under their own number
          // written as a string, from 0 to 127, with 0 being the whole match. The named groups
          // take 128 to 151. A name that appears at several places in the pattern, such as
          // predicate or attribute, still has only one number. Groups["predicate"] therefore
          // collects captures from both the outer and the inner predicates. Its Value is the
          // capture that closed last, which is the outer predicate.
          this.capnames = new System.Collections.Hashtable();
          this.capnames.Add("82", 82);
          this.capnames.Add("92", 92);
          this.capnames.Add("107", 107);
          this.capnames.Add("100", 100);
          this.capnames.Add("17", 17);
          this.capnames.Add("12", 12);
          this.capnames.Add("22", 22);
          this.capnames.Add("32", 32);
          this.capnames.Add("42", 42);
          this.capnames.Add("52", 52);
          this.capnames.Add("62", 62);
          this.capnames.Add("72", 72);
          // Entries are found by key, so the order in which they are added carries no meaning.
          // What matters is that every name and number here agrees with capslist.
          this.capnames.Add("predicate_expre", 131);
          this.capnames.Add("27", 27);
          this.capnames.Add("37", 37);
          this.capnames.Add("47", 47);
          this.capnames.Add("57", 57);
          this.capnames.Add("67", 67);
          this.capnames.Add("77", 77);
          this.capnames.Add("89", 89);
          this.capnames.Add("99", 99);
          this.capnames.Add("111", 111);
          this.capnames.Add("19", 19);
          this.capnames.Add("29", 29);
          this.capnames.Add("39", 39);
          this.capnames.Add("49", 49);
          this.capnames.Add("59", 59);
          this.capnames.Add("69", 69);
          this.capnames.Add("79", 79);
          this.capnames.Add("attribute", 135);
          this.capnames.Add("genericExpr", 129);
          this.capnames.Add("83", 83);
          this.capnames.Add("93", 93);
          this.capnames.Add("110", 110);
          this.capnames.Add("8", 8);
          this.capnames.Add("9", 9);
          this.capnames.Add("13", 13);
          this.capnames.Add("23", 23);
          this.capnames.Add("33", 33);
          this.capnames.Add("43", 43);
          this.capnames.Add("53", 53);
          this.capnames.Add("0", 0);
          this.capnames.Add("1", 1);
          this.capnames.Add("leftSimpleExpr", 130);
          this.capnames.Add("3", 3);
          this.capnames.Add("4", 4);
          this.capnames.Add("5", 5);
          this.capnames.Add("6", 6);
          this.capnames.Add("7", 7);
          this.capnames.Add("73", 73);
          this.capnames.Add("2", 2);
          this.capnames.Add("109", 109);
          this.capnames.Add("doubleCriteria", 142);
          this.capnames.Add("126", 126);
          this.capnames.Add("85", 85);
          this.capnames.Add("95", 95);
          this.capnames.Add("117", 117);
          this.capnames.Add("boolCriteria", 141);
          this.capnames.Add("125", 125);
          this.capnames.Add("124", 124);
          this.capnames.Add("path_part", 133);
          this.capnames.Add("123", 123);
          this.capnames.Add("predicate", 128);
          this.capnames.Add("94", 94);
          this.capnames.Add("120", 120);
          this.capnames.Add("predicate_path", 136);
          this.capnames.Add("14", 14);
          this.capnames.Add("24", 24);
          this.capnames.Add("34", 34);
          this.capnames.Add("44", 44);
          this.capnames.Add("54", 54);
          this.capnames.Add("64", 64);
          this.capnames.Add("shortCutName", 149);
          this.capnames.Add("86", 86);
          this.capnames.Add("96", 96);
          this.capnames.Add("115", 115);
          this.capnames.Add("116", 116);
          this.capnames.Add("matchesExpr", 143);
          this.capnames.Add("stringCriteria", 139);
          this.capnames.Add("84", 84);
          this.capnames.Add("78", 78);
          this.capnames.Add("predicate_path_operator", 137);
          this.capnames.Add("archetype_id", 147);
          this.capnames.Add("predicate_criteria", 138);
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
          this.capnames.Add("45", 45);
          this.capnames.Add("55", 55);
          this.capnames.Add("65", 65);
          this.capnames.Add("75", 75);
          this.capnames.Add("101", 101);
          this.capnames.Add("position", 148);
          this.capnames.Add("112", 112);
          this.capnames.Add("fullPath", 132);
          this.capnames.Add("119", 119);
          this.capnames.Add("127", 127);
          this.capnames.Add("archetype_node_id", 145);
          this.capnames.Add("114", 114);
          this.capnames.Add("105", 105);
          this.capnames.Add("104", 104);
          this.capnames.Add("63", 63);
          this.capnames.Add("node_id", 146);
          this.capnames.Add("81", 81);
          this.capnames.Add("91", 91);
          this.capnames.Add("48", 48);
          this.capnames.Add("intCriteria", 140);
          this.capnames.Add("11", 11);
          this.capnames.Add("21", 21);
          this.capnames.Add("31", 31);
          this.capnames.Add("41", 41);
          this.capnames.Add("51", 51);
          this.capnames.Add("61", 61);
          this.capnames.Add("71", 71);
          this.capnames.Add("regex_pattern", 144);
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
          this.capnames.Add("predicate_bool_operator", 150);
          this.capnames.Add("18", 18);
          this.capnames.Add("28", 28);
          this.capnames.Add("38", 38);
          this.capnames.Add("anyAttribute", 134);
          this.capnames.Add("58", 58);
          this.capnames.Add("68", 68);
          this.capnames.Add("rightSimpleExpr", 151);
          this.capnames.Add("87", 87);
          this.capnames.Add("97", 97);
          this.capnames.Add("118", 118);
          // The reverse table: the index is the group number and the element is its name. Its
          // length must therefore cover every number used in capnames.
          this.capslist = new string[152];
          this.capslist[0] = "0";
          this.capslist[1] = "1";
          this.capslist[2] = "2";
          this.capslist[3] = "3";
          this.capslist[4] = "4";
          this.capslist[5] = "5";
          this.capslist[6] = "6";
          this.capslist[7] = "7";
          this.capslist[8] = "8";
          this.capslist[9] = "9";
          this.capslist[10] = "10";
          this.capslist[11] = "11";
          this.capslist[12] = "12";
          this.capslist[13] = "13";
          this.capslist[14] = "14";
          this.capslist[15] = "15";
          this.capslist[16] = "16";
          this.capslist[17] = "17";
          this.capslist[18] = "18";
          this.capslist[19] = "19";
          this.capslist[20] = "20";
          this.capslist[21] = "21";
          this.capslist[22] = "22";
          this.capslist[23] = "23";
          this.capslist[24] = "24";
          this.capslist[25] = "25";
          this.capslist[26] = "26";
          this.capslist[27] = "27";
          this.capslist[28] = "28";
          this.capslist[29] = "29";
          this.capslist[30] = "30";
          this.capslist[31] = "31";
          this.capslist[32] = "32";
          this.capslist[33] = "33";
          this.capslist[34] = "34";
          this.capslist[35] = "35";
          this.capslist[36] = "36";
          this.capslist[37] = "37";
          this.capslist[38] = "38";
          this.capslist[39] = "39";
          this.capslist[40] = "40";
          this.capslist[41] = "41";
          this.capslist[42] = "42";
          this.capslist[43] = "43";
          this.capslist[44] = "44";
          this.capslist[45] = "45";
          this.capslist[46] = "46";
          this.capslist[47] = "47";
          this.capslist[48] = "48";
          this.capslist[49] = "49";
          this.capslist[50] = "50";
          this.capslist[51] = "51";
          this.capslist[52] = "52";
          this.capslist[53] = "53";
          this.capslist[54] = "54";
          this.capslist[55] = "55";
          this.capslist[56] = "56";
          this.capslist[57] = "57";
          this.capslist[58] = "58";
          this.capslist[59] = "59";
          this.capslist[60] = "60";
          this.capslist[61] = "61";
          this.capslist[62] = "62";
          this.capslist[63] = "63";
          this.capslist[64] = "64";
          this.capslist[65] = "65";
          this.capslist[66] = "66";
          this.capslist[67] = "67";
          this.capslist[68] = "68";
          this.capslist[69] = "69";
          this.capslist[70] = "70";
          this.capslist[71] = "71";
          this.capslist[72] = "72";
          this.capslist[73] = "73";
          this.capslist[74] = "74";
          this.capslist[75] = "75";
          this.capslist[76] = "76";
          this.capslist[77] = "77";
          this.capslist[78] = "78";
          this.capslist[79] = "79";
          this.capslist[80] = "80";
          this.capslist[81] = "81";
          this.capslist[82] = "82";
          this.capslist[83] = "83";
          this.capslist[84] = "84";
          this.capslist[85] = "85";
          this.capslist[86] = "86";
          this.capslist[87] = "87";
          this.capslist[88] = "88";
          this.capslist[89] = "89";
          this.capslist[90] = "90";
          this.capslist[91] = "91";
          this.capslist[92] = "92";
          this.capslist[93] = "93";
          this.capslist[94] = "94";
          this.capslist[95] = "95";
          this.capslist[96] = "96";
          this.capslist[97] = "97";
          this.capslist[98] = "98";
          this.capslist[99] = "99";
          this.capslist[100] = "100";
          this.capslist[101] = "101";
          this.capslist[102] = "102";
          this.capslist[103] = "103";
          this.capslist[104] = "104";
          this.capslist[105] = "105";
          this.capslist[106] = "106";
          this.capslist[107] = "107";
          this.capslist[108] = "108";
          this.capslist[109] = "109";
          this.capslist[110] = "110";
          this.capslist[111] = "111";
          this.capslist[112] = "112";
          this.capslist[113] = "113";
          this.capslist[114] = "114";
          this.capslist[115] = "115";
          this.capslist[116] = "116";
          this.capslist[117] = "117";
          this.capslist[118] = "118";
          this.capslist[119] = "119";
          this.capslist[120] = "120";
          this.capslist[121] = "121";
          this.capslist[122] = "122";
          this.capslist[123] = "123";
          this.capslist[124] = "124";
          this.capslist[125] = "125";
          this.capslist[126] = "126";
          this.capslist[127] = "127";
          // Named groups are numbered after all unnamed ones, in the order each name first appears
          // in the pattern. The numbering starts with predicate right after the opening bracket
          // and ends with rightSimpleExpr.
          this.capslist[128] = "predicate";
          this.capslist[129] = "genericExpr";
          this.capslist[130] = "leftSimpleExpr";
          this.capslist[131] = "predicate_expre";
          this.capslist[132] = "fullPath";
          this.capslist[133] = "path_part";
          this.capslist[134] = "anyAttribute";
          this.capslist[135] = "attribute";
          this.capslist[136] = "predicate_path";
          this.capslist[137] = "predicate_path_operator";
          this.capslist[138] = "predicate_criteria";
          this.capslist[139] = "stringCriteria";
          this.capslist[140] = "intCriteria";
          this.capslist[141] = "boolCriteria";
          this.capslist[142] = "doubleCriteria";
          this.capslist[143] = "matchesExpr";
          this.capslist[144] = "regex_pattern";
          this.capslist[145] = "archetype_node_id";
          this.capslist[146] = "node_id";
          this.capslist[147] = "archetype_id";
          this.capslist[148] = "position";
          this.capslist[149] = "shortCutName";
          this.capslist[150] = "predicate_bool_operator";
          this.capslist[151] = "rightSimpleExpr";
          // Equals the number of groups: 128 unnamed, counting group 0, plus 24 named, giving 152.
          // This matches the length of capslist.
          this.capsize = 152;
          // Readies the base Regex for matching. It runs once, as the constructor's last step,
          // after every field above has been set.
          InitializeReferences();
      }
  }
}

namespace TalroTor.OpenEhrV1.Paths {
  internal partial class PredicatePatternRunner3 : TalroTor.OpenEhrV1.Support.Assumed.InterpretedRegexRunner {
      /// <summary>
      /// Moves runtextpos to the next '[' at or after its current value and reports whether one was
      /// found. Skipping every other character loses no match, because a match must open with '['.
      /// For "items[at0001]" scanned from 0, the loop stops at index 5 and returns true. For
      /// "items" it leaves runtextpos at the end and returns false.
      /// </summary>
      protected override bool FindFirstChar() {
          string runtext = this.runtext;
          int runtextend = this.runtextend;

          // Only the range from runtextpos up to, but not including, runtextend is scanned, so a
          // search limited by the caller's start and length never looks outside it.
          for (int test = runtextpos; test < runtextend; test++) {
              if (runtext[test] == '[') {
                  // The match attempt begins on the bracket itself, which the pattern then
                  // consumes as its first token.
                  runtextpos = test;
                  return true;
              }
          }
          // With no '[' left, the position is parked at the end and false is returned, so no
          // further start in this text is tried.
          runtextpos = runtextend;
          return false;
      }

      protected override void InitTrackCount() {
          // Sets runtrackcount, which the base runner uses when sizing its backtracking storage
          // for a match.
          this.runtrackcount = 1125;
      }
  }

  /// <summary>
  /// Supplies the runners that carry out matches for PredicatePattern.
  /// </summary>
  internal class PredicatePatternFactory3 : System.Text.RegularExpressions.RegexRunnerFactory {

      /// <summary>
      /// Each call returns a new runner rather than a cached one.
      /// </summary>
      protected override System.Text.RegularExpressions.RegexRunner CreateInstance() {
          return new PredicatePatternRunner3();
      }
  }
}
#pragma warning restore 219
#pragma warning restore 168
#pragma warning restore 164
