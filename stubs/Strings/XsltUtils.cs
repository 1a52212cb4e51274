// Stand-in for the host's COM XSL transformer (DSCROOTSCOMLib.XsltUtils).
using System.IO;
using System.Xml.Xsl;

namespace DSCROOTSCOMLib
{
    public interface XsltUtils
    {
        string searchPath { get; set; }
        void transform(string extract, string xslName, string outPath);
    }

    public class XsltUtilsClass : XsltUtils
    {
        /// <summary>
        /// The folder the XSL file is looked up in.
        /// </summary>
        public string searchPath { get; set; }

        public void transform(string extract, string xslName, string outPath)
        {
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(Path.Combine(searchPath ?? "", xslName));
            xslt.Transform(extract, outPath);
        }
    }
}
