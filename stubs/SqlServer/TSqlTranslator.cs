// Stand-in for SQL Server (tests and example only): translates the T-SQL that the DAL classes
// and src/Sql/zalrilor_SqlServer.sql use into MariaDB SQL. Nothing beyond that.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace com.alrato.zalrilor.Stubs.SqlServer
{
    /// <summary>
    /// T-SQL 到 MariaDB 的翻译
    /// </summary>
    public class TSqlTranslator
    {
        private const RegexOptions I = RegexOptions.IgnoreCase;

        /// <summary>
        /// 内联表值函数：名称 → (参数名, 函数体)
        /// </summary>
        private readonly Dictionary<string, Tuple<List<string>, string>> functions =
            new Dictionary<string, Tuple<List<string>, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 按单独一行的 GO 拆分脚本
        /// </summary>
        public static IEnumerable<string> SplitGo(string script)
        {
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | I))
            {
                string sql = Regex.Replace(batch, @"--[^\r\n]*", "").Trim();
                if (sql.Length > 0) yield return sql;
            }
        }

        /// <summary>
        /// 一个命令中的多条语句：在引号外的分号处，以及紧跟在语句后、没有分号的 SELECT @x = … 之前拆分
        /// </summary>
        public static List<string> SplitStatements(string sql)
        {
            List<string> pieces = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            foreach (char c in sql)
            {
                if (c == '\'') quoted = !quoted;
                if (c == ';' && !quoted)
                {
                    pieces.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(c);
            }
            pieces.Add(current.ToString());

            List<string> statements = new List<string>();
            foreach (string piece in pieces)
            {
                foreach (string statement in Regex.Split(piece, @"(?<=\S)\s+(?=select\s+@\w+\s*=)", I))
                {
                    if (statement.Trim().Length > 0) statements.Add(statement.Trim());
                }
            }
            return statements;
        }

        /// <summary>
        /// SELECT @x = @@IDENTITY：返回被赋值的参数名，否则返回 null
        /// </summary>
        public static string IdentityAssignment(string statement)
        {
            Match m = Regex.Match(statement, @"^select\s+(@\w+)\s*=\s*@@IDENTITY$", I);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>
        /// 登记 CREATE FUNCTION name(@a type, …) RETURNS TABLE AS RETURN body；不是函数定义时返回 false
        /// </summary>
        public bool TryRegisterFunction(string batch)
        {
            // Only inline table-valued functions of this form are recorded, and nothing is created
            // in the database. Each call is later replaced by the function body's text, whereas
            // SQL Server's CREATE FUNCTION makes a catalog object. Other batches go on to
            // Translate.
            Match m = Regex.Match(batch, @"^CREATE\s+FUNCTION\s+(\w+)\s*\((.*?)\)\s*RETURNS\s+TABLE\s+AS\s+RETURN\s+(.*)$", I | RegexOptions.Singleline);
            if (!m.Success) return false;
            List<string> parameters = new List<string>();
            foreach (Match p in Regex.Matches(m.Groups[2].Value, @"@\w+")) parameters.Add(p.Value);
            functions[m.Groups[1].Value] = Tuple.Create(parameters, m.Groups[3].Value.Trim());
            return true;
        }

        /// <summary>
        /// 翻译一条语句
        /// </summary>
        public string Translate(string statement)
        {
            string sql = ExpandFunctions(statement.Trim());
            if (Regex.IsMatch(sql, @"^CREATE\s+TABLE\b", I))
            {
                sql = Regex.Replace(sql, @"IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "AUTO_INCREMENT", I);
                return Regex.Replace(sql, @"^(\s*\w+\s+)(\w+(?:\s*\([^)]*\))?)", m => m.Groups[1].Value + ColumnType(m.Groups[2].Value), RegexOptions.Multiline);
            }

            Match top = Regex.Match(sql, @"^select\s+top\s+(\d+)\s+", I);
            // TOP is recognised only right after the statement's first SELECT and only as a bare
            // number. SELECT TOP (n) and TOP inside subqueries pass through untranslated, whereas
            // SQL Server accepts both.
            if (top.Success) sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            sql = Regex.Replace(sql, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", I);
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "NOW(3)", I);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "IFNULL(", I);
            sql = Regex.Replace(sql, @"\bdateadd\s*\(", "TIMESTAMPADD(", I);
            sql = Regex.Replace(sql, @"\bconvert\s*\(\s*varchar\s*\(\s*(\d+)\s*\)\s*,\s*([@\w.]+)\s*,\s*120\s*\)",
                "LEFT(DATE_FORMAT($2, '%Y-%m-%d %H:%i:%s'), $1)", I);
            return Regex.Replace(sql, @"\bWITH\s+(?!RECURSIVE\b)(?=\w+\s*(\(|AS\b))", "WITH RECURSIVE ", I);
        }

        /// <summary>
        /// 列类型：tinyint 为 0 到 255，(n)varchar(max) 与超长 varchar 为文本，datetime 保留毫秒
        /// </summary>
        private static string ColumnType(string type)
        {
            Match m = Regex.Match(type, @"^n?varchar\s*\(\s*(\w+)\s*\)$", I);
            if (m.Success)
            {
                int length;
                if (!int.TryParse(m.Groups[1].Value, out length)) return "longtext";
                // A varchar longer than 1000 becomes text and a non-numeric length such as max
                // becomes longtext. SQL Server instead keeps varchar(n) with its declared limit of
                // up to 8000.
                return length > 1000 ? "text" : "varchar(" + length + ")";
            }
            if (type.Equals("tinyint", StringComparison.OrdinalIgnoreCase)) return "tinyint unsigned";
            if (type.Equals("datetime", StringComparison.OrdinalIgnoreCase)) return "datetime(3)";
            return type;
        }

        /// <summary>
        /// 把 FROM 中的函数调用 name(args) 展开为派生表 (函数体)
        /// </summary>
        private string ExpandFunctions(string sql)
        {
            foreach (KeyValuePair<string, Tuple<List<string>, string>> function in functions)
            {
                Match m;
                while ((m = Regex.Match(sql, @"\b" + function.Key + @"\s*\(", I)).Success)
                {
                    int depth = 1, start = m.Index + m.Length, i = start;
                    List<string> args = new List<string>();
                    for (; depth > 0; i++)
                    {
                        if (sql[i] == '(') depth++;
                        else if (sql[i] == ')') depth--;
                        if ((depth == 1 && sql[i] == ',') || depth == 0)
                        {
                            args.Add(sql.Substring(start, i - start));
                            start = i + 1;
                        }
                    }
                    string body = function.Value.Item2;
                    for (int p = 0; p < function.Value.Item1.Count; p++)
                    {
                        string arg = "(" + args[p].Trim() + ")";
                        body = Regex.Replace(body, function.Value.Item1[p] + @"\b", x => arg, I);
                    }
                    sql = sql.Substring(0, m.Index) + "(" + body + ")" + sql.Substring(i);
                }
            }
            return sql;
        }
    }
}
