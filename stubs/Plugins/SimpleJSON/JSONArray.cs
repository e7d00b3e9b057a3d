// Stands in for the SimpleJSON plug-in: a JSON array.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> m_List = new List<JSONNode>();

        // An index out of range reads as a lazy node; writing there appends.
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count) return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value);
                else m_List[aIndex] = value;
            }
        }

        public override int Count { get { return m_List.Count; } }

        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < m_List.Count; i++)
            {
                // Items are joined by a bare comma in this stub, while SimpleJSON writes ", "
                // between them inside "[ " and " ]".
                if (i > 0) sb.Append(',');
                sb.Append(m_List[i] is null ? "null" : m_List[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }
}
