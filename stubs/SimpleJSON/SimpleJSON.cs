// Stand-in for the SimpleJSON library as UserData uses it: nodes read and written by key (a
// missing key is added on assignment), string/bool/int conversions, JSON text out and back in.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] { get => new JSONLazyCreator(this, key); set { } }
        public virtual string Value { get => ""; set { } }

        public virtual bool AsBool
        {
            get => bool.TryParse(Value, out bool v) ? v : !string.IsNullOrEmpty(Value);
            set => Value = value ? "true" : "false";
        }

        public virtual int AsInt
        {
            get => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
            set => Value = value.ToString(CultureInfo.InvariantCulture);
        }

        public static implicit operator JSONNode(string s) => new JSONData(s);
        public static implicit operator string(JSONNode d) => d?.Value;

        public override string ToString() => "\"" + Escape(Value) + "\"";

        internal static string Escape(string s)
        {
            StringBuilder b = new StringBuilder();
            foreach (char c in s ?? "")
            {
                if (c == '"' || c == '\\') b.Append('\\').Append(c);
                else if (c == '\n') b.Append("\\n");
                else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
                else b.Append(c);
            }
            return b.ToString();
        }

        public static JSONNode Parse(string json)
        {
            int i = 0;
            return ParseValue(json, ref i);
        }

        static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            // Arrays are not parsed in this stub: a '[' is read as the start of a bare value,
            // while SimpleJSON builds a JSONArray from it.
            if (s[i] == '{')
            {
                JSONClass cls = new JSONClass();
                i++;
                SkipSpace(s, ref i);
                while (s[i] != '}')
                {
                    string key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    i++; // ':'
                    cls[key] = ParseValue(s, ref i);
                    SkipSpace(s, ref i);
                    if (s[i] == ',') { i++; SkipSpace(s, ref i); }
                }
                i++;
                return cls;
            }
            if (s[i] == '"') return new JSONData(ParseString(s, ref i));
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            return new JSONData(s.Substring(start, i - start));
        }

        static string ParseString(string s, ref int i)
        {
            StringBuilder b = new StringBuilder();
            i++;
            while (s[i] != '"')
            {
                if (s[i] == '\\')
                {
                    i++;
                    if (s[i] == 'n') b.Append('\n');
                    else if (s[i] == 'u') { b.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; }
                    else b.Append(s[i]);
                }
                else b.Append(s[i]);
                i++;
            }
            i++;
            return b.ToString();
        }
    }

    public class JSONData : JSONNode
    {
        string data;
        public JSONData(string value) { data = value; }
        public override string Value { get => data; set => data = value; }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get => dict.TryGetValue(key, out JSONNode node) ? node : new JSONLazyCreator(this, key);
            set => dict[key] = value;
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, JSONNode> pair in dict) parts.Add("\"" + Escape(pair.Key) + "\":" + pair.Value.ToString());
            return "{" + string.Join(",", parts) + "}";
        }
    }

    /// <summary>What a missing key gives: empty, and added to its parent once a value is set.</summary>
    internal class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        /// <summary>
        /// This node is never equal to null in this stub, while SimpleJSON makes its lazy node for
        /// a missing key compare equal to null, so a null check cannot spot a missing key here.
        /// </summary>
        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        public override string Value
        {
            get => "";
            set => parent[key] = new JSONData(value);
        }
    }
}
