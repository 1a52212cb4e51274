/*
 * Loads bitmaps embedded in a separate resources assembly, loading that assembly lazily on first
 * request and caching it in a static field. A failed load is remembered, so later requests return
 * null without retrying, and any error while reading a bitmap also yields null rather than an
 * exception.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.IO;

using Autodesk.Windows;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    class ResourceAssembly
    {
        #region private properties

        static Assembly m_BomResourcesAssembly;
        const string m_AssemblyName = "AstBomResources"; //NO-NLS
        const string m_ManifestResourcePart = "AstBomResources.Resources."; //NO-NLS
        static bool m_bModuleFailedToLoad; // means one try has been made and it failed

        #endregion

        #region private Methods

        private ResourceAssembly()
        {
        }

        private static bool ModuleWasLoaded()
        {
            // Tries at most once: after success the cached assembly is reused, after failure the
            // flag blocks further attempts.
            if (m_BomResourcesAssembly == null && !m_bModuleFailedToLoad)
            {
                try
                {
                    m_BomResourcesAssembly = ASAssemblyLocator.LoadFromAssemblyPath(m_AssemblyName);
                }
                catch (Exception)
                {
                    m_BomResourcesAssembly = null;
                    m_bModuleFailedToLoad = true;
                }
            }
            return null != m_BomResourcesAssembly;
        }
        #endregion

        #region public Methods

        public static Bitmap getBimapFromResourcesDLL(string _bmpName)
        {
            Bitmap retBmp = null;
            if (!string.IsNullOrEmpty(_bmpName))
                if (ModuleWasLoaded())
                {
                    try
                    {              
                        // The name is the manifest prefix plus _bmpName, so "Icon.bmp" is looked
                        // up as "AstBomResources.Resources.Icon.bmp".
                        Stream stream = m_BomResourcesAssembly.GetManifestResourceStream(m_ManifestResourcePart + _bmpName);
                        if (stream != null) retBmp = new System.Drawing.Bitmap(stream);
                    }
                    catch (Exception)
                    {
                    }
                }
            return retBmp;
        }
        #endregion
    }
}
