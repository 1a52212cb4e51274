// Stand-in for the host's kernel database access (prompts, settings, tokens, profiles, bitmaps).
using System.Data;
using HostStandIn;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// Prompt texts of the Prompts table (Region, Kind, Number, Text).
    /// </summary>
    public class AstCrtlDb
    {
        public static AstCrtlDb Instance { get; } = new AstCrtlDb();

        public string readGUI_PRP(int number)
        {
            return readPrompt("GUI", "PRP", number);
        }

        public string readUPS_PRP(int number)
        {
            return readPrompt("UPS", "PRP", number);
        }

        /// <summary>
        /// An unknown prompt reads as an empty text.
        /// </summary>
        public string readPrompt(string region, string kind, int number)
        {
            foreach (DataRow row in Stores.Kernel["Prompts"].Rows)
            {
                if (row["Region"].Equals(region) && row["Kind"].Equals(kind) && row["Number"].Equals(number))
                    return (string)row["Text"];
            }
            return "";
        }
    }

    /// <summary>
    /// Default settings of the Settings table (Section, Name, Value).
    /// </summary>
    public class AstorSettings
    {
        public static AstorSettings Instance { get; } = new AstorSettings();

        public string GetDefaultString(string name)
        {
            return GetDefaultString(0, name);
        }

        /// <summary>
        /// An unknown setting reads as an empty text.
        /// </summary>
        public string GetDefaultString(int section, string name)
        {
            foreach (DataRow row in Stores.Kernel["Settings"].Rows)
            {
                if (row["Section"].Equals(section) && row["Name"].Equals(name))
                    return (string)row["Value"];
            }
            return "";
        }

        public int GetDefaultInt(int section, string name)
        {
            int value;
            int.TryParse(GetDefaultString(section, name), out value);
            return value;
        }
    }

    public class AstorKernelEnvironment
    {
        public static AstorKernelEnvironment Instance { get; } = new AstorKernelEnvironment();

        public DataTable getBomExternTokensTable()
        {
            return Stores.Kernel["BomExternTokens"];
        }

        public DataTable getTemplateReportObjectsTable()
        {
            return Stores.Kernel["TemplateReportObjects"];
        }
    }

    public class AstorProfiles
    {
        public static AstorProfiles Instance { get; } = new AstorProfiles();

        public DataTable getProfileTypeClassDefinitionTable()
        {
            return Stores.Kernel["ProfileTypeClassDefinition"];
        }
    }

    public class AstorBitmaps
    {
        public static AstorBitmaps Instance { get; } = new AstorBitmaps();

        public DataTable getSawCutBitmapsTable()
        {
            return Stores.Kernel["SawCutBitmaps"];
        }
    }
}
