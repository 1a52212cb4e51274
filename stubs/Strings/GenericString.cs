// Stand-in for the host's COM token string (DSCROOTSCOMLib.GenericString): expands %Token names with the values added.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DSCROOTSCOMLib
{
    public enum eEntry
    {
        ANY_ENTRY
    }

    public interface StringWrap
    {
        string text { get; set; }
    }

    public class StringWrapClass : StringWrap
    {
        public string text { get; set; }
    }

    public interface IGenericString
    {
        void addToken(ref string token);
        void setStringsArray(IStringArray tokens);
        void sAddSEntry(ref string token, ref string value, eEntry entry = eEntry.ANY_ENTRY);
        void sAddSEntry(string token, string value);
        void sAddLEntry(ref string token, ref int value, eEntry entry);
        void sAddDEntry(ref string token, ref double value, eEntry entry, ref string format);
        void create(StringWrap wrap);
    }

    public interface GenericString : IGenericString
    {
    }

    public class GenericStringClass : GenericString
    {
        // The declared token names; expansion uses only the names that got a value.
        private readonly List<string> m_Tokens = new List<string>();
        private IStringArray m_TokenArray;
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public void addToken(ref string token)
        {
            m_Tokens.Add(token);
        }

        public void setStringsArray(IStringArray tokens)
        {
            m_TokenArray = tokens;
        }

        public void sAddSEntry(ref string token, ref string value, eEntry entry = eEntry.ANY_ENTRY)
        {
            m_Values[token] = value ?? "";
        }

        public void sAddSEntry(string token, string value)
        {
            m_Values[token] = value ?? "";
        }

        public void sAddLEntry(ref string token, ref int value, eEntry entry)
        {
            m_Values[token] = value.ToString(CultureInfo.CurrentCulture);
        }

        public void sAddDEntry(ref string token, ref double value, eEntry entry, ref string format)
        {
            m_Values[token] = string.IsNullOrEmpty(format)
                ? value.ToString(CultureInfo.CurrentCulture)
                : value.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Replaces each %Name in the text with its value. At each '%' the longest name that
        /// matches wins (%IWeightMetre before %IWeight); unknown names stay as they are, and
        /// inserted values are not expanded again.
        /// </summary>
        public void create(StringWrap wrap)
        {
            string text = wrap.text;
            if (string.IsNullOrEmpty(text))
                return;

            List<string> names = m_Values.Keys.Where(n => n.Length > 0).OrderByDescending(n => n.Length).ToList();
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == '%')
                {
                    string name = names.FirstOrDefault(n => text.Length - i - 1 >= n.Length
                        && string.CompareOrdinal(text, i + 1, n, 0, n.Length) == 0);
                    if (name != null)
                    {
                        result.Append(m_Values[name]);
                        i += 1 + name.Length;
                        continue;
                    }
                }
                result.Append(text[i]);
                i++;
            }
            wrap.text = result.ToString();
        }
    }
}
