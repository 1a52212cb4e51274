/*
 * Accumulates summary totals of quantity, weight, exact weight and paint at unit, total and global
 * level for a group of report items. Values arrive either one attribute at a time through the
 * AddChildValue overloads, keyed by attribute name, or all at once from another instance through
 * AddValuesFrom. Fields start at zero and this class only adds to them, so each new sum needs a
 * fresh instance.
 */
#region Usings

using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Modelling;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using AstDcReport;
using DSCROOTSCOMLib;

#endregion

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class LogicSummaryInfo
    {
    //NO-NLS-BEGIN
        public long Quantity;
        public double Weight;
        public double TotalWeight;
        public double TotalExactWeight;
        public double TotalPaint;
        public double UnitWeight;
        public double UnitExactWeight;
        public double UnitPaint;
        public double GlobalWeight;
        public double GlobalExactWeight;
        public double GlobalPaint;
        public double GlobalQuantity;
    //NO-NLS-END
        #region Constructors

        public LogicSummaryInfo()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds every field of lsInfo into this one, so merging a child group's totals equals
        /// adding each child value directly; lsInfo is left unchanged and must not be null.
        /// </summary>
        public void AddValuesFrom(LogicSummaryInfo lsInfo)
        {
      //NO-NLS-BEGIN
            Quantity += lsInfo.Quantity;
            Weight += lsInfo.Weight;
            TotalWeight += lsInfo.TotalWeight;
            TotalExactWeight += lsInfo.TotalExactWeight;
            TotalPaint += lsInfo.TotalPaint;
            UnitWeight += lsInfo.UnitWeight;
            UnitExactWeight += lsInfo.UnitExactWeight;
            UnitPaint += lsInfo.UnitPaint;
            GlobalWeight += lsInfo.GlobalWeight;
            GlobalExactWeight += lsInfo.GlobalExactWeight;
            GlobalPaint += lsInfo.GlobalPaint;
            GlobalQuantity += lsInfo.GlobalQuantity;
      //NO-NLS-END
    }

        /// <summary>
        /// Keys match exactly and case-sensitively; an unknown or null key, including IQuantity, is
        /// ignored. E.g. AddChildValue("ITotalWeight", 2.5) twice leaves TotalWeight at 5.0.
        /// </summary>
        public void AddChildValue(string strAtKey, double dfValue)
        {
            switch (strAtKey)
            {
                case "IWeight":         { Weight += dfValue; break; }                           //NO-NLS
                case "ITotalWeight":    { TotalWeight += dfValue; break; }                      //NO-NLS
                case "ITotalExactWeight": { TotalExactWeight += dfValue; break; }               //NO-NLS
                case "ITotalPaint":     { TotalPaint += dfValue; break; }                       //NO-NLS
                case "IUnitWeight":     { UnitWeight += dfValue; break; }                       //NO-NLS
                case "IUnitExactWeight":{ UnitExactWeight += dfValue; break; }                  //NO-NLS
                // Both IPaint and IUnitPaint feed UnitPaint, so an item supplying both counts
                // twice.
                case "IPaint":          { UnitPaint += dfValue; break; }                        //NO-NLS
                case "IUnitPaint":      { UnitPaint += dfValue; break; }                        //NO-NLS
                case "IGlobalWeight":   { GlobalWeight += dfValue; break; }                     //NO-NLS
                case "IGlobalExactWeight": { GlobalExactWeight += dfValue; break; }             //NO-NLS
                case "IGlobalPaint":    { GlobalPaint += dfValue; break; }                      //NO-NLS
                case "IGlobalQuantity": { GlobalQuantity += dfValue; break; }                   //NO-NLS
            }
        }

        /// <summary>
        /// Only IQuantity is accepted here; an int or long argument binds to this overload, but a
        /// quantity passed as a double goes to the other one and is dropped.
        /// </summary>
        public void AddChildValue(string strAtKey, long nValue)
        {
            //NO-NLS-BEGIN
            if (strAtKey == "IQuantity")
                Quantity += nValue;
            //NO-NLS-END
        }
        #endregion
    }
}
