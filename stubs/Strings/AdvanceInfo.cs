// Stand-in for the host's COM installation info (DSCROOTSCOMLib.AdvanceInfo).
using System.Globalization;

namespace DSCROOTSCOMLib
{
    public interface AdvanceInfo
    {
        int InstallationLangId { get; }
    }

    public class AdvanceInfoClass : AdvanceInfo
    {
        /// <summary>
        /// The language the host is installed in: here the system's UI language.
        /// </summary>
        public int InstallationLangId
        {
            get { return CultureInfo.InstalledUICulture.LCID; }
        }
    }
}
