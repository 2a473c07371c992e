// Stand-in for the SimpleJSON library (not served by NuGet): a small real JSON parser with the members the game's scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
	}

	// The base node is JSON null and every missing key or index: Value "", AsInt 0, Count 0, == null.
	public class JSONNode
	{
		public virtual JSONNode this[int index] { get { return new JSONNode(); } set { } }
		public virtual JSONNode this[string key] { get { return new JSONNode(); } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }
		public JSONClass AsObject { get { return this as JSONClass; } }

		public int AsInt
		{
			get
			{
				int i;
				double d;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
				return 0;
			}
		}

		public override string ToString() { return "null"; }

		bool IsNull { get { return GetType() == typeof(JSONNode); } }

		public static implicit operator JSONNode(string s) { return s == null ? new JSONNode() : new JSONData(s, true); }
		public static implicit operator string(JSONNode n) { return ReferenceEquals(n, null) ? null : n.Value; }

		public static bool operator ==(JSONNode a, JSONNode b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool an = ReferenceEquals(a, null) || a.IsNull;
			bool bn = ReferenceEquals(b, null) || b.IsNull;
			return an && bn;
		}
		public static bool operator !=(JSONNode a, JSONNode b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && IsNull); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Text that is not one JSON value (empty, an error page, cut short) gives an empty node.
		public static JSONNode Parse(string text)
		{
			if (text == null) return new JSONNode();
			Reader r = new Reader(text);
			JSONNode n = r.ReadValue();
			r.SkipSpace();
			if (!r.ok || r.pos != text.Length) return new JSONNode();
			return n;
		}

		internal static string Quote(string s)
		{
			StringBuilder b = new StringBuilder("\"");
			foreach (char c in s) {
				switch (c) {
				case '"': b.Append("\\\""); break;
				case '\\': b.Append("\\\\"); break;
				case '\n': b.Append("\\n"); break;
				case '\r': b.Append("\\r"); break;
				case '\t': b.Append("\\t"); break;
				case '\b': b.Append("\\b"); break;
				case '\f': b.Append("\\f"); break;
				default:
					if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
					else b.Append(c);
					break;
				}
			}
			return b.Append('"').ToString();
		}

		class Reader
		{
			string s;
			public int pos;
			public bool ok = true;

			public Reader(string text) { s = text; if (s.Length > 0 && s[0] == '\uFEFF') pos = 1; }

			public void SkipSpace() { while (pos < s.Length && (s[pos] == ' ' || s[pos] == '\t' || s[pos] == '\n' || s[pos] == '\r')) pos++; }

			JSONNode Fail() { ok = false; return new JSONNode(); }

			bool Word(string w)
			{
				if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0) return false;
				pos += w.Length;
				return true;
			}

			public JSONNode ReadValue()
			{
				SkipSpace();
				if (!ok || pos >= s.Length) return Fail();
				char c = s[pos];
				if (c == '{') return ReadObject();
				if (c == '[') return ReadArray();
				if (c == '"') { string str = ReadString(); return ok ? new JSONData(str, true) : Fail(); }
				if (Word("true")) return new JSONData("true", false);
				if (Word("false")) return new JSONData("false", false);
				if (Word("null")) return new JSONNode();
				return ReadNumber();
			}

			JSONNode ReadObject()
			{
				JSONClass o = new JSONClass();
				pos++;
				SkipSpace();
				if (pos < s.Length && s[pos] == '}') { pos++; return o; }
				while (ok) {
					SkipSpace();
					if (pos >= s.Length || s[pos] != '"') return Fail();
					string key = ReadString();
					SkipSpace();
					if (!ok || pos >= s.Length || s[pos] != ':') return Fail();
					pos++;
					o[key] = ReadValue();
					SkipSpace();
					if (pos >= s.Length) return Fail();
					if (s[pos] == '}') { pos++; return o; }
					if (s[pos] != ',') return Fail();
					pos++;
				}
				return Fail();
			}

			JSONNode ReadArray()
			{
				JSONArray a = new JSONArray();
				pos++;
				SkipSpace();
				if (pos < s.Length && s[pos] == ']') { pos++; return a; }
				while (ok) {
					a.Add(ReadValue());
					SkipSpace();
					if (pos >= s.Length) return Fail();
					if (s[pos] == ']') { pos++; return a; }
					if (s[pos] != ',') return Fail();
					pos++;
				}
				return Fail();
			}

			string ReadString()
			{
				StringBuilder b = new StringBuilder();
				pos++;
				while (pos < s.Length) {
					char c = s[pos++];
					if (c == '"') return b.ToString();
					if (c != '\\') { b.Append(c); continue; }
					if (pos >= s.Length) break;
					char e = s[pos++];
					switch (e) {
					case '"': b.Append('"'); break;
					case '\\': b.Append('\\'); break;
					case '/': b.Append('/'); break;
					case 'b': b.Append('\b'); break;
					case 'f': b.Append('\f'); break;
					case 'n': b.Append('\n'); break;
					case 'r': b.Append('\r'); break;
					case 't': b.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) { ok = false; return ""; }
						b.Append((char)code);
						pos += 4;
						break;
					default: ok = false; return "";
					}
				}
				ok = false;
				return "";
			}

			JSONNode ReadNumber()
			{
				int start = pos;
				if (pos < s.Length && s[pos] == '-') pos++;
				if (!Digits()) return Fail();
				if (pos < s.Length && s[pos] == '.') { pos++; if (!Digits()) return Fail(); }
				if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E')) {
					pos++;
					if (pos < s.Length && (s[pos] == '+' || s[pos] == '-')) pos++;
					if (!Digits()) return Fail();
				}
				return new JSONData(s.Substring(start, pos - start), false);
			}

			bool Digits()
			{
				int start = pos;
				while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9') pos++;
				return pos > start;
			}
		}
	}

	// A string, number or boolean; a number keeps its text.
	internal class JSONData : JSONNode
	{
		string value;
		bool isString;

		public JSONData(string value, bool isString) { this.value = value; this.isString = isString; }
		public override string Value { get { return value; } }
		public override string ToString() { return isString ? Quote(value) : value; }
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : new JSONNode(); }
			// An index below zero or past Count is ignored here, except Count itself, which
			// appends. SimpleJSON appends the value for any index outside the list.
			set
			{
				if (ReferenceEquals(value, null)) value = new JSONNode();
				if (index >= 0 && index < items.Count) items[index] = value;
				else if (index == items.Count) items.Add(value);
			}
		}
		public override int Count { get { return items.Count; } }
		public void Add(JSONNode n) { items.Add(ReferenceEquals(n, null) ? new JSONNode() : n); }
		public override string ToString() { return "[" + string.Join(",", items) + "]"; }
	}

	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		OrderedDictionary<string, JSONNode> members = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get { JSONNode n; return key != null && members.TryGetValue(key, out n) ? n : new JSONNode(); }
			set { if (key != null) members[key] = ReferenceEquals(value, null) ? new JSONNode() : value; }
		}
		public override int Count { get { return members.Count; } }

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return members.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, JSONNode> m in members) parts.Add(Quote(m.Key) + ":" + m.Value.ToString());
			return "{" + string.Join(",", parts) + "}";
		}
	}
}
