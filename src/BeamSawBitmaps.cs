/*
 * Loads a named bitmap from the directory of the executing assembly, falling back to the resource
 * library when the file is absent or cannot be read as an image. The directory is resolved once,
 * in a static initialiser.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    class BeamSawBitmaps
    {
        public BeamSawBitmaps()
        {
            
        }

        private static string m_BitmapPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static Bitmap getBitmap(string fileName)
        {
            Bitmap retBmp = null;


            // A null or empty name skips both the file lookup and the resource fallback, so the
            // result is null.
            if (!string.IsNullOrEmpty(fileName))
            {
                string toLoad = m_BitmapPath + "\\" + fileName;
                if (File.Exists(toLoad))
                {
                    try
                    {
                        retBmp = new System.Drawing.Bitmap(toLoad);
                    }
                    catch // most likely not a bitmap
                    {
                        retBmp = null;
                    }
                }

                // This covers both a missing file and a file whose construction threw.
                if (retBmp == null)
                    retBmp = ResourceAssembly.getBimapFromResourcesDLL(fileName);

            }
            return retBmp;

        }

    }
}
