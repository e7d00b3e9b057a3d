// Stands in for the SimpleJSON plug-in: a JSON object that keeps its keys in insertion order.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        readonly List<string> m_Keys = new List<string>();
        readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        // A missing key reads as a lazy node that creates the key when written through.
        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set { Add(aKey, value); }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Keys.Count) return null;
                return m_Dict[m_Keys[aIndex]];
            }
            set
            {
                // An index past the end appends under a new random key in this stub, while
                // SimpleJSON ignores such a write.
                if (aIndex < 0 || aIndex >= m_Keys.Count) Add("", value);
                else m_Dict[m_Keys[aIndex]] = value;
            }
        }

        public override int Count { get { return m_Keys.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (string.IsNullOrEmpty(aKey)) aKey = System.Guid.NewGuid().ToString();
            if (!m_Dict.ContainsKey(aKey)) m_Keys.Add(aKey);
            m_Dict[aKey] = aItem;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                JSONNode node = m_Dict[m_Keys[i]];
                sb.Append('"').Append(Escape(m_Keys[i])).Append("\":").Append(node is null ? "null" : node.ToString());
            }
            return sb.Append('}').ToString();
        }
    }
}
