// Stand-in for the host's assembly locator (Windows.ASAssemblyLocator).
using System.IO;
using System.Reflection;

namespace Autodesk.Windows
{
    public static class ASAssemblyLocator
    {
        /// <summary>
        /// A bare name such as "AstBomResources" is looked up beside the host's assemblies, with
        /// ".dll" added when the name alone is no file. A missing assembly throws.
        /// </summary>
        public static Assembly LoadFromAssemblyPath(string assemblyPath)
        {
            string path = assemblyPath;
            if (!Path.IsPathRooted(path))
                path = Path.Combine(Path.GetDirectoryName(typeof(ASAssemblyLocator).Assembly.Location), path);
            if (!File.Exists(path))
                path += ".dll";
            return Assembly.LoadFrom(path);
        }
    }
}
