// Stand-in for the host's database factory (DotNetRoots.General).
using System;
using HostStandIn;

namespace Autodesk.AdvanceSteel.DotNetRoots.General
{
    public static class DatabaseFactory
    {
        public static DatabaseEngine CreateDatabase()
        {
            return new DatabaseEngine();
        }
    }

    public class DatabaseEngine
    {
        /// <summary>
        /// True when the kernel store can be read.
        /// </summary>
        public bool CheckDbEngine(bool reserved)
        {
            try
            {
                return Stores.Kernel.Data != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
