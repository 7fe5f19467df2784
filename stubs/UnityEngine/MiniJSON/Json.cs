// Stand-in for MiniJSON (MiniJSON.Json): writes dictionaries, lists, strings, numbers, bools and null as JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
    /// <summary>
    /// Only Serialize is given in this stub; MiniJSON's Json also has Deserialize, which parses
    /// JSON text into dictionaries, lists and values.
    /// </summary>
    public static class Json
    {
        public static string Serialize(object obj) { var sb = new StringBuilder(); Write(sb, obj); return sb.ToString(); }

        static void Write(StringBuilder sb, object o)
        {
            if (o == null) sb.Append("null");
            else if (o is string || o is char || o is Enum) sb.Append(I2.Loc.SimpleJSON.JSONNode.Quote(o.ToString()));
            else if (o is bool) sb.Append((bool)o ? "true" : "false");
            else if (o is IDictionary)
            {
                sb.Append('{'); bool first = true;
                foreach (DictionaryEntry e in (IDictionary)o)
                {
                    if (!first) sb.Append(','); first = false;
                    Write(sb, e.Key.ToString()); sb.Append(':'); Write(sb, e.Value);
                }
                sb.Append('}');
            }
            else if (o is IEnumerable)
            {
                sb.Append('['); bool first = true;
                foreach (object v in (IEnumerable)o) { if (!first) sb.Append(','); first = false; Write(sb, v); }
                sb.Append(']');
            }
            else if (o is float) sb.Append(((float)o).ToString("R", CultureInfo.InvariantCulture));
            else if (o is double) sb.Append(((double)o).ToString("R", CultureInfo.InvariantCulture));
            else if (o is IConvertible) sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
            else sb.Append(I2.Loc.SimpleJSON.JSONNode.Quote(o.ToString()));
        }
    }
}
