// Stand-in for SQL Server: turns the T-SQL that this project sends into PostgreSQL. Only what the
// project's statements, schema and sample data use is translated.
using System.Text;
using System.Text.RegularExpressions;

static class Translator
{
    static readonly Regex Token = new Regex(@"--[^\n]*|'(?:[^']|'')*'|\[[^\]]*\]|@\w+|\w+|\s+|.", RegexOptions.Singleline);

    /// <summary>parameters: the names (with @) of the values passed, in order; each becomes $1, $2, ...</summary>
    public static string Translate(string sql, List<string> parameters)
    {
        var tokens = Token.Matches(sql).Select(m => m.Value).ToList();
        return Emit(tokens, 0, tokens.Count, parameters);
    }

    static string Emit(List<string> t, int from, int to, List<string> parameters)
    {
        var sb = new StringBuilder();
        for (int i = from; i < to; i++)
        {
            string tok = t[i];
            string word = tok.ToLowerInvariant();
            if (word == "convert" && Next(t, i, to) is int open && t[open] == "(")
            {
                // convert(type, x, style): split the three arguments at the top-level commas
                var args = new List<(int, int)>();
                int depth = 0, start = open + 1, close = open;
                for (int j = open; j < to; j++)
                {
                    if (t[j] == "(") depth++;
                    else if (t[j] == ")" && --depth == 0) { close = j; break; }
                    else if (t[j] == "," && depth == 1) { args.Add((start, j)); start = j + 1; }
                }
                args.Add((start, close));
                string type = string.Concat(t.GetRange(args[0].Item1, args[0].Item2 - args[0].Item1)).Replace(" ", "").ToLowerInvariant();
                string x = Emit(t, args[1].Item1, args[1].Item2, parameters);
                // The third argument of convert is never read: every varchar target gets the
                // style-121 layout whatever style the statement passes, where SQL Server formats
                // by the style given.
                var varchar = Regex.Match(type, @"^n?varchar\((\d+)\)$");
                if (type == "datetime")
                    // an empty string converts to 1900-01-01, as in SQL Server
                    sb.Append($"(CASE WHEN ({x})::text = '' THEN timestamp '1900-01-01' ELSE ({x})::text::timestamp END)");
                else if (varchar.Success)
                    // style 121 is yyyy-mm-dd hh:mi:ss.mmm, cut to the first n characters
                    sb.Append($"left(to_char({x}, 'YYYY-MM-DD HH24:MI:SS.MS'), {varchar.Groups[1].Value})");
                else
                    throw new NotSupportedException("convert to " + type);
                i = close;
            }
            else if (tok[0] == '[')
                sb.Append('"').Append(tok.Substring(1, tok.Length - 2).ToLowerInvariant()).Append('"');
            else if (tok[0] == '@' && parameters.FindIndex(p => p.Equals(tok, StringComparison.OrdinalIgnoreCase)) is int k && k >= 0)
                sb.Append('$').Append(k + 1);
            else if (word == "current_timestamp")
                sb.Append("LOCALTIMESTAMP");
            else if (word == "datetime")
                sb.Append("timestamp");
            else if (word == "nvarchar")
                sb.Append("varchar");
            else if (tok == "+" && (IsLiteral(t, Previous(t, i, from)) || IsLiteral(t, Next(t, i, to))))
                sb.Append("||");
            else
                sb.Append(tok);
        }
        return sb.ToString();
    }

    static bool IsLiteral(List<string> t, int? i) => i is int j && t[j][0] == '\'';

    static int? Next(List<string> t, int i, int to)
    {
        for (int j = i + 1; j < to; j++) if (!string.IsNullOrWhiteSpace(t[j])) return j;
        return null;
    }

    static int? Previous(List<string> t, int i, int from)
    {
        for (int j = i - 1; j >= from; j--) if (!string.IsNullOrWhiteSpace(t[j])) return j;
        return null;
    }
}
