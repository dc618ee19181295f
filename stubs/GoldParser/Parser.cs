// Stand-in for the GOLD parser engine (namespace GoldParser), which no package registry serves.
// Only the members the project calls. It reads its grammar from a plain text form (terminals with
// .NET regular expressions, then the productions in rule-index order), builds LALR(1) parse
// tables from it when loaded (see Grammar.cs), and then parses like the GOLD engine: one
// ParseMessage per call to Parse, reductions carrying the rule's table index, and rules whose
// right side is a single nonterminal passed up without a reduction when TrimReductions is on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace GoldParser
{
	public enum ParseMessage
	{
		TokenRead,
		Reduction,
		Accept,
		NotLoadedError,
		LexicalError,
		SyntaxError,
		CommentError,
		GroupError,
		InternalError
	}

	public class Symbol
	{
		internal int TableIndex;
		internal bool Terminal;
		internal string Kind;
		internal int Rank;
		internal Regex Pattern;

		internal Symbol(int index, string name, bool terminal)
		{
			TableIndex = index;
			Name = name;
			Terminal = terminal;
		}

		public string Name { get; private set; }
	}

	public class Rule
	{
		internal Symbol Head;
		internal Symbol[] Symbols;

		internal Rule(int index, Symbol head, Symbol[] symbols)
		{
			TableIndex = index;
			Head = head;
			Symbols = symbols;
		}

		public int TableIndex { get; private set; }

		/// <summary>A rule of the form A ::= B, with B a nonterminal.</summary>
		internal bool ContainsOneNonTerminal
		{
			get { return Symbols.Length == 1 && !Symbols[0].Terminal; }
		}
	}

	public class Token
	{
		internal Symbol Symbol;
		internal int State;

		internal Token(Symbol symbol, object data)
		{
			Symbol = symbol;
			Data = data;
		}

		/// <summary>The text of a terminal, or the Reduction of a nonterminal.</summary>
		public object Data { get; internal set; }
	}

	public class Reduction
	{
		public Reduction()
		{
		}

		public List<Token> Tokens { get; internal set; }

		public Rule ParentRule { get; internal set; }

		public object Tag { get; set; }
	}

	/// <summary>After a syntax error, the terminal symbols the parser would have accepted.</summary>
	public class TokenStack
	{
		private readonly List<object> items = new List<object>();

		internal void Add(object item)
		{
			items.Add(item);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
		}
	}

	public class Parser
	{
		private Grammar grammar;
		private TextReader source;
		private string text;
		private int position;
		private int line;
		private Stack<Token> stack;
		private Token lookahead;
		private int lookaheadLine;
		private TokenStack expected;

		public Parser(Stream input)
		{
			using (StreamReader reader = new StreamReader(input))
			{
				grammar = Grammar.Load(reader.ReadToEnd());
			}
		}

		public Parser(string GrammarFilename)
		{
			grammar = Grammar.Load(File.ReadAllText(GrammarFilename));
		}

		public bool TrimReductions { get; set; }

		public Token CurrentToken { get; private set; }

		public int CurrentLineNumber
		{
			get { return lookahead != null ? lookaheadLine : line; }
		}

		/// <summary>
		/// The reduction on top of the stack; setting it replaces that token's data, so the
		/// object given is what the parent rule later finds among its tokens.
		/// </summary>
		public Reduction CurrentReduction
		{
			get { return stack == null || stack.Count == 0 ? null : stack.Peek().Data as Reduction; }
			set { stack.Peek().Data = value; }
		}

		public TokenStack GetTokens()
		{
			return expected ?? new TokenStack();
		}

		public void OpenStream(TextReader Source)
		{
			source = Source;
			text = null;
			position = 0;
			line = 1;
			lookahead = null;
			CurrentToken = null;
			expected = null;
			stack = new Stack<Token>();
			Token start = new Token(null, null);
			start.State = 0;
			stack.Push(start);
		}

		public ParseMessage Parse()
		{
			if (grammar == null || source == null)
			{
				return ParseMessage.NotLoadedError;
			}
			if (text == null)
			{
				text = source.ReadToEnd();
			}
			while (true)
			{
				if (lookahead == null)
				{
					lookaheadLine = line;
					ParseMessage? failure = ReadToken(out lookahead);
					CurrentToken = lookahead;
					if (failure != null)
					{
						ParseMessage result = failure.Value;
						lookahead = null;
						return result;
					}
					return ParseMessage.TokenRead;
				}

				int state = stack.Peek().State;
				int action;
				if (!grammar.Actions[state].TryGetValue(lookahead.Symbol.TableIndex, out action))
				{
					expected = new TokenStack();
					foreach (int terminal in grammar.Actions[state].Keys)
					{
						expected.Add(grammar.Symbols[terminal]);
					}
					return ParseMessage.SyntaxError;
				}
				if (action == Grammar.Accept)
				{
					return ParseMessage.Accept;
				}
				if (action >= 0)
				{
					// shift
					lookahead.State = action;
					stack.Push(lookahead);
					lookahead = null;
					continue;
				}

				Rule rule = grammar.Rules[-action - 1];
				Token head;
				if (TrimReductions && rule.ContainsOneNonTerminal)
				{
					head = stack.Pop();
					head.Symbol = rule.Head;
				}
				else
				{
					Token[] children = new Token[rule.Symbols.Length];
					for (int n = children.Length - 1; n >= 0; n--)
					{
						children[n] = stack.Pop();
					}
					Reduction reduction = new Reduction();
					reduction.Tokens = new List<Token>(children);
					reduction.ParentRule = rule;
					head = new Token(rule.Head, reduction);
				}
				head.State = grammar.Gotos[stack.Peek().State][rule.Head.TableIndex];
				stack.Push(head);
				if (head.Data is Reduction && !(TrimReductions && rule.ContainsOneNonTerminal))
				{
					return ParseMessage.Reduction;
				}
			}
		}

		/// <summary>
		/// Reads the next terminal, skipping whitespace and comments. The longest match wins; of
		/// equal matches the lower rank, then the one listed first.
		/// </summary>
		private ParseMessage? ReadToken(out Token token)
		{
			while (true)
			{
				lookaheadLine = line;
				if (position >= text.Length)
				{
					token = new Token(grammar.End, "");
					return null;
				}
				Symbol best = null;
				int bestLength = 0;
				foreach (Symbol symbol in grammar.Lexemes)
				{
					Match match = symbol.Pattern.Match(text, position);
					if (match.Success && match.Length > 0 &&
						(match.Length > bestLength || (match.Length == bestLength && symbol.Rank < best.Rank)))
					{
						best = symbol;
						bestLength = match.Length;
					}
				}
				if (best == null)
				{
					token = new Token(grammar.Error, text.Substring(position, 1));
					return ParseMessage.LexicalError;
				}
				string lexeme = text.Substring(position, bestLength);
				Advance(bestLength);
				switch (best.Kind)
				{
					case "Noise":
					case "CommentLine":
						continue;
					case "GroupStart":
						Match close = grammar.GroupEndSearch.Match(text, position);
						if (!close.Success)
						{
							token = new Token(grammar.GroupEnd, lexeme);
							Advance(text.Length - position);
							return ParseMessage.GroupError;
						}
						Advance(close.Index + close.Length - position);
						continue;
				}
				token = new Token(best, lexeme);
				return null;
			}
		}

		private void Advance(int length)
		{
			for (int n = position; n < position + length; n++)
			{
				if (text[n] == '\n')
				{
					line++;
				}
			}
			position += length;
		}
	}
}
