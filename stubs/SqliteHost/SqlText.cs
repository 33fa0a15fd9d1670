// Part of the database stand-ins' shared core (see Host.cs): reading SQL text outside its
// quoted parts.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqliteHost
{
	public static class SqlText
	{
		// Calls visit for each run of text outside '...', "..." and [...], and keeps the quoted
		// runs as they are.
		private static string Outside(string sql, Func<string, string> visit)
		{
			StringBuilder result = new StringBuilder();
			int start = 0, i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				char close = c == '\'' ? '\'' : c == '"' ? '"' : c == '[' ? ']' : '\0';
				if (close == '\0')
				{
					i++;
					continue;
				}
				result.Append(visit(sql.Substring(start, i - start)));
				int end = sql.IndexOf(close, i + 1);
				while (end >= 0 && close != ']' && end + 1 < sql.Length && sql[end + 1] == close)
					end = sql.IndexOf(close, end + 2);
				end = end < 0 ? sql.Length : end + 1;
				result.Append(sql, i, end - i);
				start = i = end;
			}
			result.Append(visit(sql.Substring(start)));
			return result.ToString();
		}

		// The statements of a batch, split at the semicolons outside quotes.
		public static List<string> Split(string sql)
		{
			List<string> statements = new List<string>();
			const char mark = '\u0001';
			string marked = Outside(sql ?? "", delegate (string part) { return part.Replace(';', mark); });
			foreach (string statement in marked.Split(mark))
			{
				if (statement.Trim().Length > 0)
					statements.Add(statement.Trim());
			}
			return statements;
		}

		private static readonly Regex Marker = new Regex(@"(?<![\w@:])(@\w+|:\w+|\?)", RegexOptions.Compiled);

		// Replaces each parameter marker outside quotes with what replace gives for it.
		public static string ReplaceMarkers(string sql, Func<string, string> replace)
		{
			return Outside(sql, delegate (string part)
			{
				return Marker.Replace(part, delegate (Match m)
				{
					return m.Value.StartsWith("@@") ? m.Value : replace(m.Value);
				});
			});
		}

		// Applies a regular expression replacement outside quotes only.
		public static string Replace(string sql, string pattern, MatchEvaluator evaluator)
		{
			Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
			return Outside(sql, delegate (string part) { return regex.Replace(part, evaluator); });
		}

		public static string Replace(string sql, string pattern, string replacement)
		{
			return Replace(sql, pattern, delegate (Match m) { return m.Result(replacement); });
		}

		// The table of "SELECT * FROM table".
		public static string TableOf(string select)
		{
			return Regex.Match(select, @"\bFROM\s+(\S+)", RegexOptions.IgnoreCase).Groups[1].Value;
		}

		public static string Literal(string value)
		{
			return "'" + (value ?? "").Replace("'", "''") + "'";
		}

		// Removes the quotes or brackets around a name.
		public static string Bare(string name)
		{
			return name.Trim().Trim('[', ']', '"', '`');
		}
	}
}
