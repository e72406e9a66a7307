// Stand-in for the Jet engine's SQL dialect: rewrites into SQLite only what SQLite lacks of Jet SQL.
// SELECT TOP n -> LIMIT n; UPDATE T SET T.c = v -> SET c = v; @@IDENTITY -> last_insert_rowid(); IsNull(x) -> (x IS NULL); Nz -> IFNULL;
// Len -> length; Mid -> substr; Right(x, n) -> substr(x, -1 * n); UCase/LCase -> upper/lower; Rnd(x) -> a random number in [0,1);
// Now()/Date() -> the local date and time; a & b -> IFNULL(a,'') || IFNULL(b,'') (Jet's & treats Null as '').
// Brackets, @params, ?, IIf, Trim, joins and the rest pass unchanged; text inside '...', "..." and [...] is never touched.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JetStandIn
{
	static class JetSql
	{
		static readonly Regex Tokens = new Regex(@"'(?:[^']|'')*'?|""[^""]*""?|\[[^\]]*\]?|@@?\w+|\w+|\s+|.", RegexOptions.Singleline);

		static readonly Dictionary<string, string> Renamed = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
		{
			{ "Nz", "IFNULL" }, { "Len", "length" }, { "Mid", "substr" }, { "UCase", "upper" }, { "LCase", "lower" },
		};

		static readonly Dictionary<string, string> Replaced = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
		{
			{ "Rnd", "(abs(random()) / 9223372036854775808.0)" }, { "Now", "datetime('now', 'localtime')" }, { "Date", "date('now', 'localtime')" },
		};

		public static string Rewrite(string sql)
		{
			List<string> t = Tokens.Matches(sql).Cast<Match>().Select(m => m.Value).ToList();
			for (int i = 0; i < t.Count; i++)
			{
				int next = Skip(t, i + 1, 1), previous = Skip(t, i - 1, -1);
				bool call = IsWord(t[i]) && next < t.Count && t[next] == "(";
				if (Is(t[i], "@@IDENTITY"))
					t[i] = "last_insert_rowid()";
				else if (Is(t[i], "TOP") && next < t.Count && char.IsDigit(t[next][0]) && previous >= 0
					&& (Is(t[previous], "SELECT") || Is(t[previous], "DISTINCT")))
				{
					int end = next + 1, depth = 0;
					for (; end < t.Count; end++)
					{
						if (t[end] == "(") depth++;
						else if (t[end] == ")" && depth-- == 0) break;
						else if (t[end] == ";" && depth == 0) break;
					}
					t.Insert(end, " LIMIT " + t[next]);
					t[i] = t[next] = t[next + 1] = "";
				}
				else if (IsWord(t[i]) && next + 3 < t.Count && t[next] == "." && previous >= 0 && (Is(t[previous], "SET") || t[previous] == ",")
					&& Is(t[Skip(t, 0, 1)], "UPDATE") && t[Skip(t, next + 2, 1)] == "=")
					t[i] = t[next] = "";
				else if (call && Renamed.TryGetValue(t[i], out string name))
					t[i] = name;
				else if (call && Is(t[i], "Right"))
				{
					int close = Pair(t, next, 1);
					for (int k = close - 1, depth = 0; k > next; k--)
					{
						if (t[k] == ")") depth++;
						else if (t[k] == "(") depth--;
						else if (t[k] == "," && depth == 0) { t[k] = ", -1 *"; break; }
					}
					t[i] = "substr";
				}
				else if (call && Is(t[i], "IsNull"))
				{
					t[i] = "";
					t[Pair(t, next, 1) - 1] += " IS NULL";
				}
				else if (call && Replaced.TryGetValue(t[i], out string expression))
				{
					int close = Pair(t, next, 1);
					for (int k = next; k <= close; k++)
						t[k] = "";
					t[i] = expression;
				}
			}
			// From the right, so that an & inside the operand of another (e.g. 'S' & Right('0' & x, 2))
			// is rewritten before that operand is wrapped.
			for (int i = t.Count - 1; i >= 0; i--)
			{
				if (t[i] != "&")
					continue;
				int right = Skip(t, i + 1, 1), rightEnd = right;
				if (t[right] == "(")
					rightEnd = Pair(t, right, 1);
				else if (IsWord(t[right]) && right + 1 < t.Count && t[right + 1] == "(")
					rightEnd = Pair(t, right + 1, 1);
				else
					while (rightEnd + 2 < t.Count && t[rightEnd + 1] == ".")
						rightEnd += 2;
				int leftEnd = Skip(t, i - 1, -1), left = leftEnd;
				if (t[left] == ")")
				{
					left = Pair(t, left, -1);
					if (left > 0 && IsWord(t[left - 1]))
						left--;
				}
				else
					while (left >= 2 && t[left - 1] == ".")
						left -= 2;
				Wrap(t, right, rightEnd);
				t[i] = "||";
				Wrap(t, left, leftEnd);
			}
			return string.Concat(t);
		}

		/// <summary>For a select list whose item i is Max(x) or Min(x): "SELECT x" with the rest of the query from
		/// FROM on, whose one column has x's declared type; else null.</summary>
		public static string AggregatedColumn(string sql, int i)
		{
			List<string> t = Tokens.Matches(sql).Cast<Match>().Select(m => m.Value).ToList();
			var items = new List<int> { t.FindIndex(s => Is(s, "SELECT")) };
			int from = -1;
			for (int k = items[0] + 1, depth = 0; items[0] >= 0 && k < t.Count && from < 0; k++)
			{
				if (t[k] == "(") depth++;
				else if (t[k] == ")") depth--;
				else if (depth == 0 && t[k] == ",") items.Add(k);
				else if (depth == 0 && Is(t[k], "FROM")) from = k;
			}
			if (from < 0 || i >= items.Count)
				return null;
			int name = Skip(t, items[i] + 1, 1), open = Skip(t, name + 1, 1);
			if (!(Is(t[name], "Max") || Is(t[name], "Min")) || t[open] != "(")
				return null;
			int close = Pair(t, open, 1), after = Skip(t, close + 1, 1);
			if (after != (i + 1 < items.Count ? items[i + 1] : from) && !Is(t[after], "AS"))
				return null;
			return "SELECT " + string.Concat(t.Skip(open + 1).Take(close - open - 1)) + " " + string.Concat(t.Skip(from));
		}

		static bool Is(string token, string word) => string.Equals(token, word, System.StringComparison.OrdinalIgnoreCase);

		static bool IsWord(string token) => token.Length > 0 && (char.IsLetter(token[0]) || token[0] == '_');

		/// <summary>The first index from i on, going by step, that holds more than blanks (-1 or Count at the ends).</summary>
		static int Skip(List<string> t, int i, int step)
		{
			while (i >= 0 && i < t.Count && string.IsNullOrWhiteSpace(t[i]))
				i += step;
			return i;
		}

		/// <summary>The index of the parenthesis matching the one at i, searched by step.</summary>
		static int Pair(List<string> t, int i, int step)
		{
			for (int depth = 0; ; i += step)
			{
				if (t[i] == "(") depth += step;
				else if (t[i] == ")") depth -= step;
				if (depth == 0)
					return i;
			}
		}

		/// <summary>Makes one token IFNULL(operand,'') of the operand in tokens first..last; literals and wrapped operands stay.</summary>
		static void Wrap(List<string> t, int first, int last)
		{
			if (first == last && (t[first].StartsWith("'") || t[first].StartsWith("IFNULL(") || char.IsDigit(t[first][0])))
				return;
			t[first] = "IFNULL(" + string.Concat(t.Skip(first).Take(last - first + 1)) + ",'')";
			for (int k = first + 1; k <= last; k++)
				t[k] = "";
		}
	}
}
