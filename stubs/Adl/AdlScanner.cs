// Stand-in for the openEHR reference ADL 1.4 parser (not to be had here): the character scanner
// shared by its dADL and cADL parts. Comments ("--" to the end of a line, outside strings) are
// dropped before scanning; line breaks stay so that errors name the right line.
namespace Adl
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;

	internal class AdlScanner
	{
		private readonly string text;
		private readonly int end;
		private int pos;

		/// <summary>Scans <paramref name="text"/> from <paramref name="start"/> up to <paramref name="end"/>.</summary>
		public AdlScanner(string text, int start, int end)
		{
			this.text = text;
			this.pos = start;
			this.end = end;
		}

		/// <summary>Removes "--" comments, leaving strings and line breaks as they are.</summary>
		public static string StripComments(string adl)
		{
			StringBuilder result = new StringBuilder(adl.Length);
			bool inString = false;
			for (int i = 0; i < adl.Length; i++)
			{
				char c = adl[i];
				if (inString)
				{
					if (c == '\\' && i + 1 < adl.Length)
					{
						result.Append(c).Append(adl[++i]);
						continue;
					}
					if (c == '"')
						inString = false;
				}
				else if (c == '"')
					inString = true;
				else if (c == '-' && i + 1 < adl.Length && adl[i + 1] == '-')
				{
					while (i < adl.Length && adl[i] != '\n')
						i++;
					if (i < adl.Length)
						result.Append('\n');
					continue;
				}
				result.Append(c);
			}
			return result.ToString();
		}

		public void SkipSpace()
		{
			while (pos < end && char.IsWhiteSpace(text[pos]))
				pos++;
		}

		public bool AtEnd
		{
			get
			{
				SkipSpace();
				return pos >= end;
			}
		}

		/// <summary>The next character that is not white space, or '\0' at the end.</summary>
		public char Peek()
		{
			SkipSpace();
			return pos < end ? text[pos] : '\0';
		}

		public bool TryChar(char c)
		{
			if (Peek() != c)
				return false;
			pos++;
			return true;
		}

		public void Expect(char c)
		{
			if (!TryChar(c))
				throw Error("'" + c + "' expected");
		}

		/// <summary>Takes the keyword <paramref name="word"/> if it comes next as a whole word.</summary>
		public bool TryWord(string word)
		{
			SkipSpace();
			if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
				return false;
			int after = pos + word.Length;
			if (after > end)
				return false;
			if (after < end && IsWordChar(text[after]))
				return false;
			pos = after;
			return true;
		}

		/// <summary>An identifier: a letter or '_' and then letters, digits and '_'.</summary>
		public string Word()
		{
			SkipSpace();
			int start = pos;
			if (pos < end && (char.IsLetter(text[pos]) || text[pos] == '_'))
				while (pos < end && IsWordChar(text[pos]))
					pos++;
			if (pos == start)
				throw Error("name expected");
			return text.Substring(start, pos - start);
		}

		/// <summary>The text up to the next <paramref name="c"/>, which is taken too.</summary>
		public string Until(char c)
		{
			int found = text.IndexOf(c, pos, end - pos);
			if (found < 0)
				throw Error("'" + c + "' expected");
			string result = text.Substring(pos, found - pos);
			pos = found + 1;
			return result;
		}

		/// <summary>Moves on to the next <paramref name="c"/>, without taking it.</summary>
		public void SkipTo(char c)
		{
			int found = text.IndexOf(c, pos, end - pos);
			pos = found < 0 ? end : found;
		}

		/// <summary>A double-quoted string, with \" and \\ unescaped.</summary>
		public string QuotedString()
		{
			Expect('"');
			StringBuilder result = new StringBuilder();
			while (pos < end && text[pos] != '"')
			{
				if (text[pos] == '\\' && pos + 1 < end)
					pos++;
				result.Append(text[pos++]);
			}
			Expect('"');
			return result.ToString();
		}

		/// <summary>A pattern delimited by <paramref name="delimiter"/> ('/' or '^'); escaped delimiters stay escaped.</summary>
		public string Delimited(char delimiter)
		{
			Expect(delimiter);
			int start = pos;
			while (pos < end && text[pos] != delimiter)
			{
				if (text[pos] == '\\')
					pos++;
				pos++;
			}
			if (pos >= end)
				throw Error("'" + delimiter + "' expected");
			return text.Substring(start, pos++ - start);
		}

		/// <summary>Takes what <paramref name="pattern"/> matches right here, or returns null.</summary>
		public string TryTake(Regex pattern)
		{
			SkipSpace();
			Match match = pattern.Match(text, pos, end - pos);
			if (!match.Success || match.Index != pos)
				return null;
			pos += match.Length;
			return match.Value;
		}

		/// <summary>Whether <paramref name="pattern"/> matches right here.</summary>
		public bool LooksAt(Regex pattern)
		{
			SkipSpace();
			Match match = pattern.Match(text, pos, end - pos);
			return match.Success && match.Index == pos;
		}

		/// <summary>Characters up to white space or one of <paramref name="stops"/>.</summary>
		public string Token(string stops)
		{
			SkipSpace();
			int start = pos;
			while (pos < end && !char.IsWhiteSpace(text[pos]) && stops.IndexOf(text[pos]) < 0)
				pos++;
			if (pos == start)
				throw Error("value expected");
			return text.Substring(start, pos - start);
		}

		public FormatException Error(string what)
		{
			int line = 1;
			for (int i = 0; i < pos && i < end; i++)
				if (text[i] == '\n')
					line++;
			return new FormatException(string.Format("ADL: {0} at line {1}.", what, line));
		}

		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}
	}
}
