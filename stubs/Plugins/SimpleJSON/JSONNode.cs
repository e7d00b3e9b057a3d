// Stands in for the SimpleJSON plug-in (old API): the base node of a JSON tree, its conversions and the parser.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add("", aItem); }

        public int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool v;
                // Text other than true or false gives false in this stub, while SimpleJSON gives
                // true for any such non-empty value, such as "1".
                return bool.TryParse(Value, out v) && v;
            }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString() { return "JSONNode"; }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        // A missing key gives a lazy node that compares equal to null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b is null && a is JSONLazyCreator) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal static string Escape(string s)
        {
            var sb = new StringBuilder();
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
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        // Numbers, true, false and null are kept as string leaves, as SimpleJSON does.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON)) return null;
            int i = 0;
            JSONNode node = ReadValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            if (i < aJSON.Length) throw new FormatException("JSON Parse: unexpected '" + aJSON[i] + "' at " + i);
            return node;
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        static char Next(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new FormatException("JSON Parse: unexpected end of text");
            return s[i];
        }

        static void Expect(string s, ref int i, char c)
        {
            if (Next(s, ref i) != c) throw new FormatException("JSON Parse: expected '" + c + "' at " + i);
            i++;
        }

        static JSONNode ReadValue(string s, ref int i)
        {
            char c = Next(s, ref i);
            if (c == '{')
            {
                i++;
                var obj = new JSONClass();
                if (Next(s, ref i) == '}') { i++; return obj; }
                while (true)
                {
                    Next(s, ref i);
                    string key = ReadString(s, ref i);
                    Expect(s, ref i, ':');
                    obj.Add(key, ReadValue(s, ref i));
                    if (Next(s, ref i) == ',') { i++; continue; }
                    Expect(s, ref i, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                i++;
                var arr = new JSONArray();
                if (Next(s, ref i) == ']') { i++; return arr; }
                while (true)
                {
                    arr.Add(ReadValue(s, ref i));
                    if (Next(s, ref i) == ',') { i++; continue; }
                    Expect(s, ref i, ']');
                    return arr;
                }
            }
            if (c == '"') return new JSONData(ReadString(s, ref i));
            int start = i;
            while (i < s.Length && ",:]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i])) i++;
            if (i == start) throw new FormatException("JSON Parse: unexpected '" + c + "' at " + i);
            string token = s.Substring(start, i - start);
            return new JSONData(token == "null" ? null : token);
        }

        static string ReadString(string s, ref int i)
        {
            if (s[i] != '"') throw new FormatException("JSON Parse: expected a string at " + i);
            var sb = new StringBuilder();
            for (i++; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') { i++; return sb.ToString(); }
                if (c != '\\') { sb.Append(c); continue; }
                if (++i >= s.Length) break;
                switch (s[i])
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
                        i += 4;
                        break;
                    default: sb.Append(s[i]); break;
                }
            }
            throw new FormatException("JSON Parse: unterminated string");
        }
    }
}
