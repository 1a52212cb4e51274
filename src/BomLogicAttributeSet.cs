/*
 * Holds a keyed set of attribute values for a BOM item and turns them into DSTV output. FillTokens
 * copies every attribute into a new COM GenericString as a token, with an entry chosen by the
 * value's runtime type. EvaluateDstvTagItem then takes a GenericString and a DstvTag, resolves the
 * tag's value through it, and formats the result to the tag's type and width. Each tag value
 * passed to EvaluateDstvTagItem is recorded once in EvaluatedDstvTokens.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Autodesk.AdvanceSteel.AstBomReport
{

    public class BomLogicAttributeSet
    {
        #region Variables

        // attributes related -->
        private Dictionary<string, object> m_Attrs = null;
        /// <summary>
        /// Distinct raw tag values seen by EvaluateDstvTagItem, in first-seen order; it starts
        /// empty in both constructors.
        /// </summary>
        private ArrayList m_EvaluatedDstvTokens = null;
        #endregion

        #region Constructors
        public BomLogicAttributeSet()
        {
            m_Attrs = new Dictionary<string, Object>();
            m_EvaluatedDstvTokens = new ArrayList();
        }

        /// <summary>
        /// The copy shares the attribute values with src but gets its own dictionary, so later adds
        /// or removes don't affect src; evaluated tokens are not copied.
        /// </summary>
        public BomLogicAttributeSet(BomLogicAttributeSet src)
        {
            if (src != null)
            {
                m_Attrs = new Dictionary<string, Object>(src.getDictionary());
            }
            else
            {
                m_Attrs = new Dictionary<string, Object>();
            }

            m_EvaluatedDstvTokens = new ArrayList();
        }
        #endregion

        #region XMLSerializer Interface Methods
        public ArrayList EvaluatedDstvTokens
        {
            get
            {
                return m_EvaluatedDstvTokens;
            }
        }

        /// <summary>
        /// Keeps the first value for a key; a later call with the same key is ignored, unlike
        /// SetAttr, which replaces it.
        /// </summary>
        public void AddAttr(string strKey, object data)
        {
            if (m_Attrs.ContainsKey(strKey) == false)
                m_Attrs.Add(strKey, data);
        }

        public void SetAttr(string strKey, object data)
        {
            if (m_Attrs.ContainsKey(strKey) == false)
                m_Attrs.Add(strKey, data);
            else
            {
                m_Attrs.Remove(strKey);
                m_Attrs.Add(strKey, data);
            }
        }

        public long Length()
        {
            return m_Attrs.Count;
        }

        public object Data(string strAtKey)
        {
            // A missing key leaves ret at its default, so callers get null both for absent keys
            // and for keys stored with null.
            m_Attrs.TryGetValue(strAtKey, out object ret);
            return ret;
        }
        #endregion

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers' changes alter this set.
        /// </summary>
        public Dictionary<string, object> getDictionary()
        {
            return m_Attrs;
        }

        /// <summary>
        /// Builds a fresh GenericString on each call rather than appending to an existing one.
        /// </summary>
        public void FillTokens(out DSCROOTSCOMLib.GenericString _generic)
        {
            _generic = new DSCROOTSCOMLib.GenericStringClass();

            foreach (var token in m_Attrs)
            {
                string strToken = token.Key;
                _generic.addToken(ref strToken);
                object data = token.Value;
                // A null value still gets an entry, as an empty string.
                if (data == null)
                {
                    string nullStr = "";
                    _generic.sAddSEntry(ref strToken, ref nullStr, DSCROOTSCOMLib.eEntry.ANY_ENTRY);
                    continue;
                }
                // Only string, int, long and double values get an entry; any other type leaves the
                // token added with no entry.
                switch (data.GetType().ToString())
                {
                    case "System.String":
                        {
                            string strValue = (string)data;
                            _generic.sAddSEntry(ref strToken, ref strValue, DSCROOTSCOMLib.eEntry.ANY_ENTRY);
                            break;
                        }
                    case "System.Int32":
                    {
                        int valueInt = (int)data;
                        _generic.sAddLEntry(ref strToken, ref valueInt, DSCROOTSCOMLib.eEntry.ANY_ENTRY);
                        break;
                    }
                    case "System.Int64":
                        {
                            // Long values go through the same integer entry as Int32 after a cast
                            // to int.
                            int valueInt = (int)((long)data);
                            _generic.sAddLEntry(ref strToken, ref valueInt, DSCROOTSCOMLib.eEntry.ANY_ENTRY);
                            break;
                        }
                    case "System.Double":
                        {
                            double valueDou = (double)data;
                            string strFormat = null;
                            _generic.sAddDEntry(ref strToken, ref valueDou, DSCROOTSCOMLib.eEntry.ANY_ENTRY, ref strFormat);
                            break;
                        }
                    }
                }
        }

        public string EvaluateDstvTagItem(ref DSCROOTSCOMLib.GenericString _GS, ref DstvTag _tag, bool bPutSpaceForEmptyValues)
        {
            // The raw tag value is kept in _tag.Value, which is what gets recorded in the
            // evaluated list at the end.
            string strItemValOut = _tag.Value; //needed for 'WL', 'W1' and other
            string strDstvTagOut = "";

            if (String.IsNullOrEmpty(strItemValOut))
            {
                return strDstvTagOut;
            }

            // Values starting with "#" are looked up through TemplateMapping and replaced only
            // when a mapping is found.
            if (strItemValOut.StartsWith("#", StringComparison.CurrentCulture))
            {
                var mapDesc = TemplateMapping.FindMappingValue(strItemValOut, 0);
                if (mapDesc != null)
                    strItemValOut = mapDesc;
            }

            var strWrap = new DSCROOTSCOMLib.StringWrapClass();
            strWrap.text = strItemValOut;
            _GS.create(strWrap);
            // The text is cleared when create leaves a "%" value unchanged, or when the result
            // equals the input minus its first character. For example, "%ABC" left as "%ABC"
            // becomes "".
            if ((strItemValOut == strWrap.text && strItemValOut.StartsWith("%", StringComparison.CurrentCulture)) ||
                strItemValOut.Substring(1) == strWrap.text)
                strWrap.text = "";

            strDstvTagOut = strWrap.text;

            if (_tag.Type == "Number")
            {
                if (BomUtils.IsNumeric(strDstvTagOut))
                {
                    if (_tag.Decimal > 0) //round decimal number 
                    {
                        double value;
                        if (double.TryParse(strDstvTagOut, out value))
                        {
                            // With Decimal 2 and Length 4, 3.14159 becomes "3.14", then is cut to
                            // at most 1 + 4 + 2 + 1 = 8 characters.
                            strDstvTagOut = Math.Round(value, _tag.Decimal).ToString();
                            strDstvTagOut = BomUtils.Left(strDstvTagOut, 1 + _tag.Length + _tag.Decimal + 1); //value + comma + Length/Decimal + comma
                        }
                    }
                    else
                    {
                        double value;
                        if (double.TryParse(strDstvTagOut, out value))
                        {
                            strDstvTagOut = Math.Round(value).ToString();
                            strDstvTagOut = BomUtils.Left(strDstvTagOut, _tag.Length);
                        }
                    }
                }
                else
                    strDstvTagOut = "";
                // A zero result is treated like a missing value, so it can become the single space
                // below.
                if (strDstvTagOut == "0")
                    strDstvTagOut = "";
            }
            else
            {
                strDstvTagOut = BomUtils.Left(strDstvTagOut, _tag.Length);
            }

            // When bPutSpaceForEmptyValues is set, an empty result becomes " " instead.
            if (String.IsNullOrEmpty(strDstvTagOut))
            {
                if (bPutSpaceForEmptyValues)
                    strDstvTagOut = " ";
            }

            if (!m_EvaluatedDstvTokens.Contains(_tag.Value))
                m_EvaluatedDstvTokens.Add(_tag.Value);
            return strDstvTagOut;
        }
    }
}
