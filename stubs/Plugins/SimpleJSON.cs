// Stand-in for the SimpleJSON plug-in: JSON nodes, a recursive parser and a writer.
// (The static class SimpleJSON.JSON, also part of the plug-in, is in src.)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        // What indexing a missing key or index gives: Value "", AsInt 0, converts to a null string.
        static JSONNode Missing { get { return new JSONNull(true); } }

        public virtual JSONNode this[int aIndex] { get { return Missing; } set { } }
        public virtual JSONNode this[string aKey] { get { return Missing; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual bool IsNull { get { return false; } }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add(null, aItem); }

        public virtual int AsInt
        {
            get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual bool AsBool
        {
            get { bool b; return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value) && Value != "0"; }
            set { Value = value ? "true" : "false"; }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)new JSONNull(false) : new JSONString(s); }
        // ReferenceEquals: `d == null` would itself go through the string conversion.
        public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) || d.IsNull ? null : d.Value; }
        public static implicit operator int(JSONNode d) { return ReferenceEquals(d, null) ? 0 : d.AsInt; }

        // Parses JSON text; throws FormatException on malformed input.
        public static JSONNode Parse(string aJSON)
        {
            int at = 0;
            JSONNode node = ParseValue(aJSON, ref at);
            SkipSpace(aJSON, ref at);
            if (at != aJSON.Length) throw new FormatException("JSON: unexpected text at " + at);
            return node;
        }

        static void SkipSpace(string s, ref int at)
        {
            while (at < s.Length && char.IsWhiteSpace(s[at])) at++;
        }

        static void Expect(string s, ref int at, char c)
        {
            SkipSpace(s, ref at);
            if (at >= s.Length || s[at] != c) throw new FormatException("JSON: expected '" + c + "' at " + at);
            at++;
        }

        static JSONNode ParseValue(string s, ref int at)
        {
            SkipSpace(s, ref at);
            if (at >= s.Length) throw new FormatException("JSON: unexpected end");
            char c = s[at];
            if (c == '{')
            {
                JSONObject obj = new JSONObject();
                at++;
                SkipSpace(s, ref at);
                if (at < s.Length && s[at] == '}') { at++; return obj; }
                while (true)
                {
                    SkipSpace(s, ref at);
                    string key = ParseString(s, ref at);
                    Expect(s, ref at, ':');
                    obj.Add(key, ParseValue(s, ref at));
                    SkipSpace(s, ref at);
                    if (at < s.Length && s[at] == ',') { at++; continue; }
                    Expect(s, ref at, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                at++;
                SkipSpace(s, ref at);
                if (at < s.Length && s[at] == ']') { at++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue(s, ref at));
                    SkipSpace(s, ref at);
                    if (at < s.Length && s[at] == ',') { at++; continue; }
                    Expect(s, ref at, ']');
                    return arr;
                }
            }
            if (c == '"') return new JSONString(ParseString(s, ref at));
            // Literals match case-sensitively here, and any other bare token must parse as a
            // number or Parse throws FormatException; SimpleJSON lowercases a bare token before
            // checking for true, false and null, and keeps one that is not a number as a string
            // value.
            if (Word(s, ref at, "true")) return new JSONBool(true);
            if (Word(s, ref at, "false")) return new JSONBool(false);
            if (Word(s, ref at, "null")) return new JSONNull(false);
            int start = at;
            while (at < s.Length && "+-0123456789.eE".IndexOf(s[at]) >= 0) at++;
            double d;
            if (!double.TryParse(s.Substring(start, at - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new FormatException("JSON: bad value at " + start);
            return new JSONNumber(d);
        }

        static bool Word(string s, ref int at, string word)
        {
            if (string.CompareOrdinal(s, at, word, 0, word.Length) != 0) return false;
            at += word.Length;
            return true;
        }

        static string ParseString(string s, ref int at)
        {
            if (at >= s.Length || s[at] != '"') throw new FormatException("JSON: expected a string at " + at);
            at++;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (at >= s.Length) throw new FormatException("JSON: unterminated string");
                char c = s[at++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (at >= s.Length) throw new FormatException("JSON: unterminated string");
                char e = s[at++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (at + 4 > s.Length) throw new FormatException("JSON: bad \\u escape");
                        sb.Append((char)int.Parse(s.Substring(at, 4), NumberStyles.HexNumber));
                        at += 4;
                        break;
                    default: sb.Append(e); break;  // \" \\ \/
                }
            }
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : base[aIndex]; }
            set
            {
                if (aIndex >= 0 && aIndex < list.Count) list[aIndex] = value;
                else list.Add(value);
            }
        }

        public override int Count { get { return list.Count; } }
        public override IEnumerable<JSONNode> Children { get { return list; } }
        public override void Add(string aKey, JSONNode aItem) { list.Add(aItem); }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                (list[i] ?? new JSONNull(false)).WriteTo(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        int IndexOf(string key)
        {
            for (int i = 0; i < items.Count; i++) if (items[i].Key == key) return i;
            return -1;
        }

        /// <summary>
        /// A key that is not present gives a detached JSONNull, so a write through it, as
        /// root["a"]["b"] = 1 on a root without "a", is dropped, and AsArray on it gives a new
        /// array that is not attached to root; in SimpleJSON the missing key gives a lazy creator
        /// that adds the new object or array to its parent on such a write.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { int i = IndexOf(aKey); return i >= 0 ? items[i].Value : base[aKey]; }
            set { Add(aKey, value); }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : base[aIndex]; }
            set { if (aIndex >= 0 && aIndex < items.Count) items[aIndex] = new KeyValuePair<string, JSONNode>(items[aIndex].Key, value); }
        }

        public override int Count { get { return items.Count; } }

        public override IEnumerable<JSONNode> Children
        {
            get { foreach (KeyValuePair<string, JSONNode> kv in items) yield return kv.Value; }
        }

        // The key order is kept; a key given twice keeps its place and takes the new value.
        public override void Add(string aKey, JSONNode aItem)
        {
            if (aKey == null) aKey = Guid.NewGuid().ToString();
            int i = IndexOf(aKey);
            if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            else items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, items[i].Key);
                sb.Append(':');
                (items[i].Value ?? new JSONNull(false)).WriteTo(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONString : JSONNode
    {
        string data;
        public JSONString(string data) { this.data = data; }
        public override string Value { get { return data; } set { data = value; } }
        internal override void WriteTo(StringBuilder sb) { WriteString(sb, data); }
    }

    public class JSONNumber : JSONNode
    {
        double data;
        public JSONNumber(double data) { this.data = data; }

        public override string Value
        {
            get { return data.ToString("R", CultureInfo.InvariantCulture); }
            set { double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out data); }
        }

        internal override void WriteTo(StringBuilder sb) { sb.Append(Value); }
    }

    public class JSONBool : JSONNode
    {
        bool data;
        public JSONBool(bool data) { this.data = data; }
        public override string Value { get { return data ? "true" : "false"; } set { bool.TryParse(value, out data); } }
        internal override void WriteTo(StringBuilder sb) { sb.Append(Value); }
    }

    // JSON null, and also what a missing key or index gives (then Value is "" rather than "null").
    public class JSONNull : JSONNode
    {
        readonly bool missing;
        public JSONNull() : this(false) { }
        internal JSONNull(bool missing) { this.missing = missing; }
        public override bool IsNull { get { return true; } }
        public override string Value { get { return missing ? "" : "null"; } set { } }
        public override bool AsBool { get { return false; } set { } }
        // A missing node reads as an empty array or object, so loops over absent lists run zero times.
        public override JSONArray AsArray { get { return missing ? new JSONArray() : null; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append("null"); }
    }
}
