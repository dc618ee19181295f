// Stand-in for the GOLD parser engine: the grammar tables it loads. The grammar comes as text:
//   "Start Symbol" = <Name>
//   Name  Kind  Rank  Pattern     one terminal a line, in symbol-table order; Kind is End, Error,
//                                 Noise, CommentLine, GroupStart, GroupEnd or Terminal; Rank
//                                 decides between matches of equal length (lower wins)
//   <Head> ::= Symbol ...         the productions in rule-index order; 'x' names the terminal x,
//                                 <X> a nonterminal
// Lines starting with '!' are comments; terminals match without regard to case. Nonterminals
// follow the terminals in the symbol table, in alphabetical order. The LALR(1) tables are built
// when the grammar is loaded (once per grammar text); a shift-reduce conflict is settled for the
// shift, a reduce-reduce conflict for the rule listed first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GoldParser
{
	internal class Grammar
	{
		internal const int Accept = int.MinValue;

		internal List<Symbol> Symbols = new List<Symbol>();
		internal List<Symbol> Lexemes = new List<Symbol>();
		internal List<Rule> Rules = new List<Rule>();
		internal Symbol End;
		internal Symbol Error;
		internal Symbol GroupEnd;
		internal Regex GroupEndSearch;
		internal List<Dictionary<int, int>> Actions = new List<Dictionary<int, int>>();
		internal List<Dictionary<int, int>> Gotos = new List<Dictionary<int, int>>();

		private static readonly Dictionary<string, Grammar> loaded = new Dictionary<string, Grammar>();

		internal static Grammar Load(string text)
		{
			lock (loaded)
			{
				Grammar grammar;
				if (!loaded.TryGetValue(text, out grammar))
				{
					grammar = new Grammar(text);
					loaded.Add(text, grammar);
				}
				return grammar;
			}
		}

		private Grammar(string text)
		{
			string start = null;
			List<string[]> productions = new List<string[]>();
			Dictionary<string, Symbol> byName = new Dictionary<string, Symbol>();
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith("!"))
				{
					continue;
				}
				if (line.StartsWith("\"Start Symbol\""))
				{
					start = line.Substring(line.IndexOf('=') + 1).Trim().Trim('<', '>');
				}
				else if (line.Contains("::="))
				{
					// Each production must sit on a line of its own. A bare | is looked up as a
					// symbol name, so the | alternatives of GOLD grammar text are not read here.
					productions.Add(Regex.Split(line.Replace("::=", " "), @"\s+"));
				}
				else
				{
					string[] parts = Regex.Split(line, @"\s+");
					Symbol symbol = new Symbol(Symbols.Count, parts[0], true);
					symbol.Kind = parts[1];
					Symbols.Add(symbol);
					byName.Add(symbol.Name, symbol);
					if (symbol.Kind == "End")
					{
						End = symbol;
					}
					else if (symbol.Kind == "Error")
					{
						Error = symbol;
					}
					else
					{
						symbol.Rank = int.Parse(parts[2]);
						string pattern = Regex.Match(line, @"^\S+\s+\S+\s+\S+\s+(.*)$").Groups[1].Value;
						symbol.Pattern = new Regex(@"\G(?:" + pattern + ")", RegexOptions.IgnoreCase);
						Lexemes.Add(symbol);
						if (symbol.Kind == "GroupEnd")
						{
							GroupEnd = symbol;
							GroupEndSearch = new Regex(pattern, RegexOptions.IgnoreCase);
						}
					}
				}
			}
			// The GOLD engine has no such cap. This stub holds each lookahead and FIRST set as one
			// bit per terminal in a ulong, so all terminals, End and Error among them, must fit in
			// 64 bits.
			if (Symbols.Count > 64)
			{
				throw new NotSupportedException("More than 64 terminals.");
			}
			int terminals = Symbols.Count;
			foreach (string name in productions.Select(p => p[0].Trim('<', '>')).Distinct().OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
			{
				Symbol symbol = new Symbol(Symbols.Count, name, false);
				Symbols.Add(symbol);
				byName.Add("<" + name + ">", symbol);
			}
			foreach (string[] production in productions)
			{
				Symbol[] body = new Symbol[production.Length - 1];
				for (int n = 1; n < production.Length; n++)
				{
					string name = production[n];
					if (name.Length > 2 && name.StartsWith("'") && name.EndsWith("'"))
					{
						name = name.Substring(1, name.Length - 2);
					}
					body[n - 1] = byName[name];
				}
				Rules.Add(new Rule(Rules.Count, byName[production[0]], body));
			}
			Build(terminals, byName["<" + start + ">"]);
		}

		#region LALR(1) tables

		private ulong[] first;
		private bool[] nullable;

		/// <summary>Items are coded as rule * 256 + dot; the augmented rule S' ::= Start is the last.</summary>
		private void Build(int terminals, Symbol startSymbol)
		{
			List<Rule> rules = new List<Rule>(Rules);
			rules.Add(new Rule(Rules.Count, null, new Symbol[] { startSymbol }));
			ComputeFirst(rules);

			List<Dictionary<int, ulong>> kernels = new List<Dictionary<int, ulong>>();
			List<Dictionary<int, ulong>> closures = new List<Dictionary<int, ulong>>();
			List<Dictionary<int, int>> transitions = new List<Dictionary<int, int>>();
			Dictionary<string, int> stateByCores = new Dictionary<string, int>();
			Queue<int> pending = new Queue<int>();

			Dictionary<int, ulong> initial = new Dictionary<int, ulong>();
			initial.Add(Rules.Count * 256, 1UL << End.TableIndex);
			kernels.Add(initial);
			closures.Add(null);
			transitions.Add(new Dictionary<int, int>());
			stateByCores.Add(CoreKey(initial), 0);
			pending.Enqueue(0);

			while (pending.Count > 0)
			{
				int state = pending.Dequeue();
				Dictionary<int, ulong> closure = Closure(rules, kernels[state]);
				closures[state] = closure;
				Dictionary<int, Dictionary<int, ulong>> moves = new Dictionary<int, Dictionary<int, ulong>>();
				foreach (KeyValuePair<int, ulong> item in closure)
				{
					Rule rule = rules[item.Key / 256];
					int dot = item.Key % 256;
					if (dot < rule.Symbols.Length)
					{
						int symbol = rule.Symbols[dot].TableIndex;
						Dictionary<int, ulong> kernel;
						if (!moves.TryGetValue(symbol, out kernel))
						{
							kernel = new Dictionary<int, ulong>();
							moves.Add(symbol, kernel);
						}
						ulong lookahead;
						kernel.TryGetValue(item.Key + 1, out lookahead);
						kernel[item.Key + 1] = lookahead | item.Value;
					}
				}
				foreach (KeyValuePair<int, Dictionary<int, ulong>> move in moves)
				{
					string key = CoreKey(move.Value);
					int target;
					if (stateByCores.TryGetValue(key, out target))
					{
						bool changed = false;
						foreach (KeyValuePair<int, ulong> item in move.Value)
						{
							ulong old = kernels[target][item.Key];
							if ((old | item.Value) != old)
							{
								kernels[target][item.Key] = old | item.Value;
								changed = true;
							}
						}
						if (changed && !pending.Contains(target))
						{
							pending.Enqueue(target);
						}
					}
					else
					{
						target = kernels.Count;
						kernels.Add(move.Value);
						closures.Add(null);
						transitions.Add(new Dictionary<int, int>());
						stateByCores.Add(key, target);
						pending.Enqueue(target);
					}
					transitions[state][move.Key] = target;
				}
			}

			for (int state = 0; state < kernels.Count; state++)
			{
				Dictionary<int, int> actions = new Dictionary<int, int>();
				Dictionary<int, int> gotos = new Dictionary<int, int>();
				foreach (KeyValuePair<int, int> move in transitions[state])
				{
					if (move.Key < terminals)
					{
						actions[move.Key] = move.Value;
					}
					else
					{
						gotos[move.Key] = move.Value;
					}
				}
				foreach (KeyValuePair<int, ulong> item in closures[state].OrderBy(i => i.Key))
				{
					Rule rule = rules[item.Key / 256];
					if (item.Key % 256 != rule.Symbols.Length)
					{
						continue;
					}
					for (int terminal = 0; terminal < terminals; terminal++)
					{
						if ((item.Value & (1UL << terminal)) == 0 || actions.ContainsKey(terminal))
						{
							continue;
						}
						actions[terminal] = rule.Head == null ? Accept : -(rule.TableIndex + 1);
					}
				}
				Actions.Add(actions);
				Gotos.Add(gotos);
			}
		}

		private static string CoreKey(Dictionary<int, ulong> kernel)
		{
			return string.Join(",", kernel.Keys.OrderBy(k => k));
		}

		private Dictionary<int, ulong> Closure(List<Rule> rules, Dictionary<int, ulong> kernel)
		{
			Dictionary<int, ulong> closure = new Dictionary<int, ulong>(kernel);
			Queue<int> pending = new Queue<int>(kernel.Keys);
			while (pending.Count > 0)
			{
				int item = pending.Dequeue();
				Rule rule = rules[item / 256];
				int dot = item % 256;
				if (dot >= rule.Symbols.Length || rule.Symbols[dot].Terminal)
				{
					continue;
				}
				ulong lookahead = 0;
				bool restNullable = true;
				for (int n = dot + 1; n < rule.Symbols.Length && restNullable; n++)
				{
					Symbol symbol = rule.Symbols[n];
					lookahead |= symbol.Terminal ? 1UL << symbol.TableIndex : first[symbol.TableIndex];
					restNullable = !symbol.Terminal && nullable[symbol.TableIndex];
				}
				if (restNullable)
				{
					lookahead |= closure[item];
				}
				foreach (Rule candidate in rules)
				{
					if (candidate.Head != rule.Symbols[dot])
					{
						continue;
					}
					int start = candidate.TableIndex * 256;
					ulong old;
					bool known = closure.TryGetValue(start, out old);
					if (!known || (old | lookahead) != old)
					{
						closure[start] = old | lookahead;
						if (!pending.Contains(start))
						{
							pending.Enqueue(start);
						}
					}
				}
			}
			return closure;
		}

		private void ComputeFirst(List<Rule> rules)
		{
			first = new ulong[Symbols.Count];
			nullable = new bool[Symbols.Count];
			bool changed = true;
			while (changed)
			{
				changed = false;
				foreach (Rule rule in rules)
				{
					if (rule.Head == null)
					{
						continue;
					}
					int head = rule.Head.TableIndex;
					ulong set = first[head];
					bool allNullable = true;
					foreach (Symbol symbol in rule.Symbols)
					{
						set |= symbol.Terminal ? 1UL << symbol.TableIndex : first[symbol.TableIndex];
						if (symbol.Terminal || !nullable[symbol.TableIndex])
						{
							allNullable = false;
							break;
						}
					}
					if (set != first[head] || (allNullable && !nullable[head]))
					{
						first[head] = set;
						nullable[head] |= allNullable;
						changed = true;
					}
				}
			}
		}

		#endregion
	}
}
