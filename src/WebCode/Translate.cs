/*
 * Expands template markup into text using tables loaded from the database. Initialize loads
 * constants and template fragments and compiles the Sys_CSharp code into a static class whose
 * public methods templates can call. This shared static state is replaced on each Initialize.
 * TranslateAll expands ## forms recursively first, then repeatedly replaces @@ calls so output
 * that contains further calls is expanded too. UseTable supplies the row for Table calls.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CSharp;

namespace WebCode
{
    /// 模板翻译：@@Const.名称(参数)@@ 常量，@@Temp.名称@@ 模板片段，@@Csharp.名称(参数)@@ C#函数，@@Table.字段@@ 当前记录，##...## 为嵌套写法
    public class Translate
    {
        private static Dictionary<string, string> dic_const = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, string> dic_temp = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static Type type_csharp;
        /// <summary>
        /// Names allow word characters and hyphens. Arguments may not contain @ or parentheses, so
        /// a call whose arguments hold other calls matches only after the inner calls are expanded.
        /// </summary>
        private static readonly Regex reg_call = new Regex(@"@@(?<type>Const|Csharp|Table|Temp)\.(?<name>[\w\-]+)(\((?<args>[^@()]*)\))?@@", RegexOptions.IgnoreCase);
        public Table UseTable;

        public static void Initialize()
        {
            DataSet ds = DataSet.GetInstance();
            dic_const = GetNamedTexts("select C_Name as N,C_Content as T from Sys_Const");
            dic_temp = GetNamedTexts("select T_Name as N,T_Content as T from Sys_Temp");
            // Code from every row is joined into one source, wrapped in the static class
            // CsharpFunction with a few using directives, and compiled in memory.
            string s_code = ds.GetDataString("select C_Content from Sys_CSharp", "@C_Content@\r\n");
            CompilerParameters cp = new CompilerParameters(new string[] { "System.dll", "System.Web.dll", "System.Data.dll" });
            cp.GenerateInMemory = true;
            CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromSource(cp, "using System;using System.Web;using System.Text.RegularExpressions;public static class CsharpFunction{" + s_code + "}");
            foreach (CompilerError err in cr.Errors)
            {
                if (!err.IsWarning)
                {
                    TempLog.GetLogger("Translate").WriteLog("C#函数编译错误 " + err.Line + ": " + err.ErrorText);
                }
            }
            // Any compile error disables all C# calls, which then expand to empty strings. Errors
            // are logged with their line.
            type_csharp = cr.Errors.HasErrors ? null : cr.CompiledAssembly.GetType("CsharpFunction");
        }

        /// 名称到文本的表：常量和模板片段
        private static Dictionary<string, string> GetNamedTexts(string s_sql)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string s_row in DataSet.GetInstance().GetDataList(s_sql, "@N@\n@T@"))
            {
                string[] arr = s_row.Split(new char[] { '\n' }, 2);
                // Names are trimmed and compared case-insensitively; a later duplicate name
                // overwrites an earlier one.
                dic[arr[0].Trim()] = arr[1];
            }
            return dic;
        }

        public string TranslateAll(string s_in)
        {
            // Each ##...## body becomes an @@ call and is fully translated first, so its result
            // can sit inside another call's arguments; e.g. "@@Const.a(##Table.x##)@@" becomes
            // "@@Const.a(v)@@" with v the field value.
            s_in = Regex.Replace(s_in, "##(?<call>[^#]*?)##", m => TranslateAll("@@" + m.Groups["call"].Value + "@@"));
            // At most ten passes run, so expansions that keep producing calls stop with calls left
            // in the text.
            for (int i = 0; i < 10 && reg_call.IsMatch(s_in); i++)
            {
                s_in = reg_call.Replace(s_in, Call);
            }
            return s_in;
        }

        private string Call(Match m)
        {
            string s_name = m.Groups["name"].Value;
            List<string> args = new List<string>();
            // Arguments are comma-separated, with leading spaces skipped, and single or double
            // quotes let a value contain commas; e.g. "a,'b,c'" gives a and b,c. Zero-length
            // matches are skipped, so empty parentheses give no arguments.
            foreach (Match a in Regex.Matches(m.Groups["args"].Value, @"\s*('(?<v>[^']*)'|""(?<v>[^""]*)""|(?<v>[^,]*))\s*(,|$)"))
            {
                if (a.Length > 0)
                {
                    args.Add(a.Groups["v"].Value);
                }
            }
            switch (m.Groups["type"].Value.ToLower())
            {
                case "const":
                    string s_value;
                    if (!dic_const.TryGetValue(s_name, out s_value))
                    {
                        return "";
                    }
                    for (int i = 0; i < args.Count; i++)
                    {
                        // @para1@, @para2@ and so on take the arguments in order; placeholders
                        // with no matching argument stay as they are.
                        s_value = s_value.Replace("@para" + (i + 1) + "@", args[i]);
                    }
                    return s_value;
                case "temp":
                    string s_temp;
                    return dic_temp.TryGetValue(s_name, out s_temp) ? s_temp : "";
                case "table":
                    // Without UseTable, Table calls expand to empty.
                    return UseTable == null ? "" : UseTable[s_name];
                default:
                    MethodInfo mi = type_csharp == null ? null : type_csharp.GetMethod(s_name);
                    if (mi == null)
                    {
                        return "";
                    }
                    // Every parameter receives a string: missing arguments become empty and extra
                    // arguments are dropped.
                    object[] values = new object[mi.GetParameters().Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = i < args.Count ? args[i] : "";
                    }
                    try
                    {
                        return Convert.ToString(mi.Invoke(null, values));
                    }
                    catch (Exception ex)
                    {
                        // Reflection wraps the method's own exception, so the inner message is
                        // logged when present, and the call expands to empty.
                        TempLog.GetLogger("Translate").WriteLog(s_name + " | error=" + (ex.InnerException ?? ex).Message);
                        return "";
                    }
            }
        }
    }
}
