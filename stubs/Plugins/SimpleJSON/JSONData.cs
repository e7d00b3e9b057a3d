// Stands in for the SimpleJSON plug-in: a leaf holding a string (numbers and booleans are kept as text).
namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        string m_Data;

        public JSONData(string aData) { m_Data = aData; }

        public override string Value { get { return m_Data; } set { m_Data = value; } }

        public override string ToString()
        {
            return m_Data == null ? "null" : "\"" + Escape(m_Data) + "\"";
        }
    }
}
