// Stand-in for the SimpleJSON library (JSON.Parse, JSONNode, JSONObject). Not SimpleJSON: a small
// JSON reader and writer with only what the studio's scripts use. Arrays are not supported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Parse hands the text to JSONNode.Read, which looks at the first non-space character and
    /// reads an object, string, literal or number, each advancing one shared index; only whitespace
    /// may follow the value. Plain values keep their kind and their text as written, and JSONObject
    /// keeps its pairs in a list and writes them back without spaces. Conversions to string, bool
    /// and float all read that text, so "1" converts to true and true converts to 1.
    /// </summary>
    public static class JSON
    {
        /// <summary>Reads a JSON text; throws FormatException on text that is not JSON.</summary>
        public static JSONNode Parse(string text)
        {
            int i = 0;
            var node = JSONNode.Read(text, ref i);
            JSONNode.SkipSpace(text, ref i);
            if (i != text.Length) throw new FormatException("JSON: unexpected text at " + i);
            return node;
        }
    }

    /// <summary>A JSON value. A missing key reads as C# null, which converts to null, false and 0.</summary>
    public class JSONNode
    {
        enum Kind { String, Number, Bool, Null }
        readonly Kind kind;
        readonly string text; // the string, or the number / true / false as written in JSON

        protected JSONNode() { }
        JSONNode(Kind kind, string text) { this.kind = kind; this.text = text; }

        public virtual JSONNode this[string key] { get => null; set => throw new InvalidOperationException("JSON: not an object"); }
        public virtual int Count => 0;
        /// <summary>The value as text: a string unquoted, a number or bool as written.</summary>
        public virtual string Value => kind == Kind.Null ? null : text;

        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

        internal virtual void Write(StringBuilder sb)
        {
            if (kind == Kind.String) WriteString(sb, text);
            else sb.Append(kind == Kind.Null ? "null" : text);
        }

        public static implicit operator JSONNode(string s) => s == null ? new JSONNode(Kind.Null, null) : new JSONNode(Kind.String, s);
        public static implicit operator JSONNode(float f) => new JSONNode(Kind.Number, f.ToString("R", CultureInfo.InvariantCulture));
        /// <summary>An enumerated key/value pair converts to its value node.</summary>
        public static implicit operator JSONNode(KeyValuePair<string, JSONNode> pair) => pair.Value;

        public static implicit operator string(JSONNode n) => n?.Value;
        public static implicit operator bool(JSONNode n)
        {
            var v = n?.Value;
            if (v == null) return false;
            if (bool.TryParse(v, out bool b)) return b;
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d != 0;
        }
        public static implicit operator float(JSONNode n) => (float)ToDouble(n);

        static double ToDouble(JSONNode n)
        {
            var v = n?.Value;
            if (v == null) return 0;
            if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
            return bool.TryParse(v, out bool b) && b ? 1 : 0;
        }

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
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        internal static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        static FormatException Error(string s, int i) =>
            new FormatException("JSON: unexpected " + (i < s.Length ? "'" + s[i] + "'" : "end") + " at " + i);

        internal static JSONNode Read(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw Error(s, i);
            char c = s[i];
            if (c == '{') return ReadObject(s, ref i);
            if (c == '"') return new JSONNode(Kind.String, ReadString(s, ref i));
            foreach (var word in new[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
                {
                    i += word.Length;
                    return word == "null" ? new JSONNode(Kind.Null, null) : new JSONNode(Kind.Bool, word);
                }
            }
            int start = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
            string num = s.Substring(start, i - start);
            if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) throw Error(s, start);
            return new JSONNode(Kind.Number, num);
        }

        static JSONObject ReadObject(string s, ref int i)
        {
            var obj = new JSONObject();
            i++; // '{'
            SkipSpace(s, ref i);
            if (i < s.Length && s[i] == '}') { i++; return obj; }
            while (true)
            {
                SkipSpace(s, ref i);
                if (i >= s.Length || s[i] != '"') throw Error(s, i);
                string key = ReadString(s, ref i);
                SkipSpace(s, ref i);
                if (i >= s.Length || s[i] != ':') throw Error(s, i);
                i++;
                obj[key] = Read(s, ref i);
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',') { i++; continue; }
                if (i < s.Length && s[i] == '}') { i++; return obj; }
                throw Error(s, i);
            }
        }

        static string ReadString(string s, ref int i)
        {
            var sb = new StringBuilder();
            i++; // opening quote
            while (i < s.Length && s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) break;
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (i + 4 > s.Length) throw Error(s, i);
                        sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
                        i += 4;
                        break;
                    default: sb.Append(e); break; // \" \\ \/
                }
            }
            if (i >= s.Length) throw Error(s, i);
            i++; // closing quote
            return sb.ToString();
        }
    }

    /// <summary>A JSON object: keys in the order they were added; enumerates as key/value pairs.</summary>
    public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            // A missing key gives C# null here, so a chained read such as node["a"]["b"] throws
            // NullReferenceException on the second index. SimpleJSON instead returns a placeholder
            // node that reads as empty and adds the key to its parent when a value is assigned to
            // it.
            get { int k = IndexOf(key); return k < 0 ? null : items[k].Value; }
            set
            {
                int k = IndexOf(key);
                var pair = new KeyValuePair<string, JSONNode>(key, value ?? (JSONNode)(string)null);
                if (k < 0) items.Add(pair); else items[k] = pair;
            }
        }

        /// <summary>Adds a key, or replaces its value if the key is already there.</summary>
        public void Add(string key, JSONNode value) => this[key] = value;
        public override int Count => items.Count;
        /// <summary>An object as text is its JSON.</summary>
        public override string Value => ToString();

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        int IndexOf(string key) => items.FindIndex(p => p.Key == key);

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int k = 0; k < items.Count; k++)
            {
                if (k > 0) sb.Append(',');
                WriteString(sb, items[k].Key);
                sb.Append(':');
                items[k].Value.Write(sb);
            }
            sb.Append('}');
        }
    }
}
