// Stands in for the SimpleJSON plug-in: the placeholder read for a missing key or index.
namespace SimpleJSON
{
    // Reads as null, "" and 0; writing through it creates the missing nodes up its parent chain.
    internal class JSONLazyCreator : JSONNode
    {
        JSONNode m_Node;
        readonly string m_Key;
        JSONNode m_Created;

        public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; }
        public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

        void Set(JSONNode aVal)
        {
            if (m_Key == null) m_Node.Add(aVal);
            else m_Node.Add(m_Key, aVal);
            // Later reads and writes through this node go to the created node in this stub, while
            // SimpleJSON's lazy node does not keep it.
            m_Created = aVal;
        }

        public override JSONNode this[int aIndex]
        {
            get { return m_Created is null ? new JSONLazyCreator(this) : m_Created[aIndex]; }
            set
            {
                if (m_Created is null) Set(new JSONArray());
                m_Created[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return m_Created is null ? new JSONLazyCreator(this, aKey) : m_Created[aKey]; }
            set
            {
                if (m_Created is null) Set(new JSONClass());
                m_Created[aKey] = value;
            }
        }

        public override void Add(JSONNode aItem)
        {
            if (m_Created is null) Set(new JSONArray());
            m_Created.Add(aItem);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (m_Created is null) Set(new JSONClass());
            m_Created.Add(aKey, aItem);
        }

        public override string Value
        {
            get { return m_Created is null ? "" : m_Created.Value; }
            set
            {
                if (m_Created is null) Set(new JSONData(value));
                else m_Created.Value = value;
            }
        }

        public override string ToString() { return m_Created is null ? "" : m_Created.ToString(); }
    }
}
