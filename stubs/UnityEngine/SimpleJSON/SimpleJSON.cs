// Stand-in for I2 Localization's bundled SimpleJSON (I2.Loc.SimpleJSON): JSON nodes, a parser and a writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace I2.Loc.SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { Add(aKey, value); } }
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, null); } set { Add(null, value); } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<string> Keys { get { return Enumerable.Empty<string>(); } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public void Add(JSONNode aItem) { Add(null, aItem); }
        public virtual bool HasKey(string aKey) { return false; }
        internal virtual bool IsNull { get { return false; } }

        // Follows the names from object to object; null when one of them is missing.
        public JSONNode Find(params string[] names)
        {
            JSONNode n = this;
            foreach (string k in names) { if (!n.HasKey(k)) return null; n = n[k]; }
            return n;
        }

        /// <summary>
        /// AsInt truncates AsDouble here, so "3.7" gives 3 and "1e3" gives 1000; SimpleJSON parses
        /// with int.TryParse and gives 0 for both.
        /// </summary>
        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }
        /// <summary>
        /// AsDouble parses with the invariant culture here, so "1.5" reads as 1.5 on any machine;
        /// SimpleJSON's double.TryParse uses the current culture.
        /// </summary>
        public double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }
        public JSONArray AsArray { get { return this as JSONArray; } }

        public static JSONNode Parse(string aJSON) { return JSON.Parse(aJSON); }
        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        // A missing key (lazy node) equals null, as in SimpleJSON.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null) return ReferenceEquals(a, null) || a.IsNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return ""; }

        internal static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            }
            return sb.Append('"').ToString();
        }
    }

    // A value, kept as text (numbers, true, false and null too) and written quoted, as in I2's SimpleJSON.
    public class JSONData : JSONNode
    {
        string m_Data;
        public JSONData(string aData) { m_Data = aData; }
        public override string Value { get { return m_Data; } set { m_Data = value; } }
        public override string ToString() { return Quote(m_Data); }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
        public override JSONNode this[string aKey]
        {
            get { JSONNode n; return m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey); }
            set { m_Dict[aKey] = value; }
        }
        /// <summary>
        /// With no index setter here, obj[i] = v falls to JSONNode's setter, which adds v under a
        /// new Guid key; SimpleJSON's JSONClass replaces the value of the i-th key and ignores an
        /// index out of range.
        /// </summary>
        public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < m_Dict.Count ? m_Dict.Values.ElementAt(aIndex) : new JSONLazyCreator(this, null); } }
        public override int Count { get { return m_Dict.Count; } }
        public override IEnumerable<string> Keys { get { return m_Dict.Keys; } }
        public override bool HasKey(string aKey) { return aKey != null && m_Dict.ContainsKey(aKey); }
        public override void Add(string aKey, JSONNode aItem) { m_Dict[string.IsNullOrEmpty(aKey) ? Guid.NewGuid().ToString() : aKey] = aItem; }
        public override string ToString() { return "{" + string.Join(",", m_Dict.Select(p => Quote(p.Key) + ":" + p.Value.ToString())) + "}"; }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> m_List = new List<JSONNode>();
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONLazyCreator(this, null); }
            set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value; else m_List.Add(value); }
        }
        public override int Count { get { return m_List.Count; } }
        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
        public override string ToString() { return "[" + string.Join(",", m_List.Select(n => n.ToString())) + "]"; }
    }

    // What an indexer gives for a missing key: equals null; assigning through it creates the key.
    class JSONLazyCreator : JSONNode
    {
        JSONNode m_Node; readonly string m_Key;
        public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }
        void Set(JSONNode aVal) { if (!ReferenceEquals(m_Node, null)) m_Node.Add(m_Key, aVal); m_Node = null; }
        public override void Add(string aKey, JSONNode aItem)
        {
            JSONNode n = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
            n.Add(aKey, aItem); Set(n);
        }
        public override string Value { get { return ""; } set { Set(new JSONData(value)); } }
        internal override bool IsNull { get { return true; } }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return Parse(aJSON, null); }

        // aKey: the member of the root object to return (null: the root); null when it is missing.
        public static JSONNode Parse(string aJSON, string aKey)
        {
            var p = new Parser { s = aJSON ?? "" };
            p.Ws();
            if (p.i >= p.s.Length || (p.s[p.i] != '{' && p.s[p.i] != '[')) return null;
            JSONNode root = p.Value();
            if (aKey == null) return root;
            return root.HasKey(aKey) ? root[aKey] : null;
        }

        class Parser
        {
            public string s; public int i;
            public void Ws() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
            char Peek() { Ws(); if (i >= s.Length) throw new FormatException("JSON: unexpected end"); return s[i]; }
            void Expect(char c) { if (Peek() != c) throw new FormatException("JSON: '" + c + "' expected at " + i); i++; }
            bool Next(char c) { if (Peek() != c) return false; i++; return true; }

            public JSONNode Value()
            {
                char c = Peek();
                if (c == '{')
                {
                    i++; var o = new JSONClass();
                    if (Next('}')) return o;
                    do { string k = Str(); Expect(':'); o[k] = Value(); } while (Next(','));
                    Expect('}'); return o;
                }
                if (c == '[')
                {
                    i++; var a = new JSONArray();
                    if (Next(']')) return a;
                    do a.Add(Value()); while (Next(','));
                    Expect(']'); return a;
                }
                if (c == '"') return new JSONData(Str());
                int st = i;
                while (i < s.Length && ",:}] \t\r\n".IndexOf(s[i]) < 0) i++;
                if (i == st) throw new FormatException("JSON: value expected at " + i);
                return new JSONData(s.Substring(st, i - st));
            }

            string Str()
            {
                Expect('"');
                var sb = new StringBuilder();
                while (true)
                {
                    if (i >= s.Length) throw new FormatException("JSON: unterminated string");
                    char c = s[i++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    c = s[i++];
                    switch (c)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
                        default: sb.Append(c); break;
                    }
                }
            }
        }
    }
}
