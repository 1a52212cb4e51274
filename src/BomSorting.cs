/*
 * Builds three parallel lists: sort keys, sort types and directions. Index i in each list
 * describes one criterion, so every Add must be made to all three lists together. With no report
 * type node, the keys are IPNum then IName. Otherwise they are read from Sorting/Sort elements, or
 * from MPSorting/Sort elements for main-part sorting. SortId is then always appended as a final
 * key, followed by IPNum and IName when automatic tests are on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Autodesk.AdvanceSteel.AstBomReport
{
  public class BomSorting
  {
    public List<eSortingDirection> SortDirection = new List<eSortingDirection> { eSortingDirection.kUp };

    public List<string> Sort = new List<string> { "INum" };

    public List<eSortType> SortType = new List<eSortType> { eSortType.kAlphaNumeric };

    public BomSorting(XmlNode ReportTypeNode, bool bIsMPSorting)
    {
      //for backward compatibility
      if (null == ReportTypeNode)
      {
        SortDirection = new List<eSortingDirection> { eSortingDirection.kUp, eSortingDirection.kUp };
        Sort = new List<string> { "IPNum", "IName" };
        SortType = new List<eSortType> { eSortType.kAlphaNumeric, eSortType.kLexicographic };
      }
      else
      {
        //mp sorting
        string strXPath = "//Sorting/Sort";
        // The lists are emptied here so that, when no MPSorting entries exist, only the appended
        // trailing keys remain and not the INum default. Without MPSorting entries, the normal
        // path keeps the INum, alphanumeric, up default.
        if(bIsMPSorting)
        {
          strXPath = "//MPSorting/Sort";

          Sort = new List<string>();
          SortType = new List<eSortType>();
          SortDirection = new List<eSortingDirection>();
        }

        // A path starting with "//" is searched from the document root, not only beneath
        // ReportTypeNode.
        XmlNodeList sortList = ReportTypeNode.SelectNodes(strXPath);

        if (sortList.Count > 0)
        {
          SortDirection = new List<eSortingDirection>(sortList.Count);
          Sort = new List<string>(sortList.Count);
          SortType = new List<eSortType>(sortList.Count);

          for (int i = 0; i < sortList.Count; i++)
          {
            XmlAttribute tmpAtt;
            tmpAtt = BomUtils.FindAttributeByName(sortList[i].Attributes, "key");

            // A Sort element with no key attribute still adds an empty key, which keeps the three
            // lists aligned. Configured keys are always lexicographic.
            string valueKey = "";
            if (null != tmpAtt)
            {
              valueKey = tmpAtt.Value;
            }

            Sort.Add(valueKey);
            SortType.Add(eSortType.kLexicographic);

            eSortingDirection sDir = eSortingDirection.kUp;
            tmpAtt = BomUtils.FindAttributeByName(sortList[i].Attributes, "dir");
            // The comparison is case-insensitive through ToUpper, so "down" and "Down" both sort
            // descending. Any other value, or a missing attribute, sorts ascending.
            if ((null != tmpAtt) && (tmpAtt.Value.ToUpper() == "DOWN"))
            {
              sDir = eSortingDirection.kDown;
            }
            SortDirection.Add(sDir);
          }
        }
      }

      //add sort by sort id - because we use define sorting key to sort our info 
      Sort.Add("SortId");
      SortType.Add(eSortType.kAlphaNumeric);
      SortDirection.Add(eSortingDirection.kUp);

      //AST-61711: results produced when run with automatic tests are unstable because all items have equal sort ids
      if (BomUtils.AutomaticTests)
      {
        Sort.Add("IPNum");
        SortType.Add(eSortType.kAlphaNumeric);
        SortDirection.Add(eSortingDirection.kUp);
        Sort.Add("IName");
        SortType.Add(eSortType.kLexicographic);
        SortDirection.Add(eSortingDirection.kUp);
      }

    }
  }
}
