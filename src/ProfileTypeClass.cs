using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    class ProfileTypeClass
    {
        #region private properties

        /// <summary>
        /// A static cache shared by the whole process, mapping a beam name to a one-character
        /// profile class. The first class stored for a name is never replaced.
        /// </summary>
        private static Dictionary<string, char> m_ProfTypeClassDictionary = new Dictionary<string, char>();
        private const string SEPARATOR = "#@§@#"; //NO-NLS
        #endregion

        #region private Methods

        private ProfileTypeClass()
        {
        }
        #endregion

        #region public Methods

        /// <summary>
        /// Names without the separator, and classes whose length is not exactly one character, are
        /// not cached. getClass then returns "" for them.
        /// </summary>
        public static void add(string _beamName, string sectionInternalName)
        {           
            //Profiles added by the user in the profile catalog are not regitered in Advance Steel data base.
            //In this case we do not obtain any profile class. (e.g for the I300 user-defined profile, the ProfileTypeClass attribute in Advance Steel data base is here ".")

            string secIntClassName;
            string secIntName;

            //Splits  <Class>#@§@#<Name> in two parts
            if (!m_ProfTypeClassDictionary.ContainsKey(_beamName) && splitSectionInternalName(sectionInternalName, out secIntClassName, out secIntName))
            { 
                // The lookup uses only the part of the name after the separator; the class prefix
                // is discarded.
                string sectionClass = BomDbAccess.getProfileTypeClass(secIntName);

                if (sectionClass.Length == 1)
                {
                    m_ProfTypeClassDictionary.Add(_beamName, sectionClass[0]);
                }
            }
        }

        public static string getClass(string _beamName)
        {
            string sRes = "";
            char resChar;
            // The ContainsKey check duplicates what TryGetValue already does, so a missing name
            // just yields "".
            if (m_ProfTypeClassDictionary.ContainsKey(_beamName) && m_ProfTypeClassDictionary.TryGetValue(_beamName, out resChar))
            {
                sRes = resChar.ToString();
            }
            return sRes;
        }

        /// <summary>
        /// Splits at the first separator. For example "A#@§@#B" gives class "A" and name "B"; with
        /// no separator both outputs are "" and the result is false.
        /// </summary>
        public static bool splitSectionInternalName(string sectionInternalName, out string secIntClass, out string secIntName)
        {
            secIntClass = "";
            secIntName = "";
            int iPos;

            if ((iPos = sectionInternalName.IndexOf(SEPARATOR)) > -1)
            {
                secIntClass = sectionInternalName.Substring(0, iPos);
                secIntName = sectionInternalName.Substring(iPos + SEPARATOR.Length);
                return true;
            }
            return false;
        }

        #endregion

    }
}
