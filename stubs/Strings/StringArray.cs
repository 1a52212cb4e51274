// Stand-in for the host's COM string array (DSCROOTSCOMLib.StringArray).
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public interface IStringArray
    {
        void setLength(int length);
        void sAppend(ref string value);
        void sAppend(string value);
        void length(ref int length);
        void sGetAt(int index, out string value);
    }

    public interface StringArray : IStringArray
    {
    }

    public class StringArrayClass : StringArray
    {
        private readonly List<string> m_Items = new List<string>();

        /// <summary>
        /// Cuts the array to the length, or pads it with empty strings.
        /// </summary>
        public void setLength(int length)
        {
            if (length < m_Items.Count)
                m_Items.RemoveRange(length, m_Items.Count - length);
            while (m_Items.Count < length)
                m_Items.Add("");
        }

        public void sAppend(ref string value)
        {
            m_Items.Add(value);
        }

        public void sAppend(string value)
        {
            m_Items.Add(value);
        }

        public void length(ref int length)
        {
            length = m_Items.Count;
        }

        public void sGetAt(int index, out string value)
        {
            value = m_Items[index];
        }
    }
}
