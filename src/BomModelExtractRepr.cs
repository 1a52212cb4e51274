/*
 * Turns a model-extract XML document into static, typed bill-of-materials lists and then writes
 * them out as a report. FillModelExtractRepr is the entry point. It stores the template options,
 * reads the header, location table and selection, and builds main parts and assemblies. It then
 * adds singleparts under pseudo main parts, orphan bolts, anchors and connectors, and unnumbered
 * parts, splits site fasteners per connected main part, totals the header, counts detail drawings
 * and sorts every list. FillSummaryNameForGlobalObjects, WriteXml and writeDstv read the same
 * static fields afterwards, so they only give meaningful output after a fill. Each fill replaces
 * those fields rather than merging into them; only the split counter carries over from one fill to
 * the next.
 */
using System;
using System.Xml;
using DSCROOTSCOMLib;
using System.Collections;
using System.Collections.Generic;



namespace Autodesk.AdvanceSteel.AstBomReport
{

  /// <summary>
  /// Holds every list and flag of one parsed extract as static members, with no instance. A second
  /// fill therefore replaces the results of the first for every reader in the process, and helpers
  /// such as getMainPartWithId or getAllObjects always see the latest fill.
  /// </summary>
  internal static class BomModelExtractRepr
  {
    public static string m_XslHeapMainpartName = "StandAloneSingleParts";

    /// <summary>
    /// Set at the start of each fill. The value "UseAllConnObjIds" turns on
    /// IsSiteBoltLocationTemplate, which makes ProcessConnectionElements copy site bolts and
    /// anchors once per equal part before the header totals are summed.
    /// </summary>
    public static string m_strTemplateTag = "";
    /// <summary>
    /// Supplies the suffix when getNewNameForSplitting meets a name without "#Split". It is static
    /// and nothing here resets it, so the numbers keep rising across main parts and across fills:
    /// the first two plain names split in a process get "#Split1" and "#Split2", even when they
    /// belong to different main parts.
    /// </summary>
    static int counter = 0;


    /// <summary>
    /// True only for the exact, case-sensitive tag "UseAllConnObjIds"; an empty or different tag
    /// leaves site bolts and anchors as they were regrouped.
    /// </summary>
    public static bool IsSiteBoltLocationTemplate
    {
      get
      {
        return m_strTemplateTag == "UseAllConnObjIds";
      }
    }

    /// <summary>
    /// ExplodedBoltsPresent reads this, so with a point-to-point bolt list template bolt sets are
    /// never split into their components, whatever the visibility mask says.
    /// </summary>
    public static bool IsPointToPointBoltListTemplate
    {
      get
      {
        return m_BomTemplateType == eTemplateType.kPointToPointBoltList;
      }
    }


    /// <summary>
    /// Rebuilt from the tables node on each fill. getNumberOfNeccessaryBoltComponents and
    /// getNumberOfNeccessaryAnchorComponents look up bolt and anchor table entries in it to limit
    /// how many components of an exploded set reach DSTV output.
    /// </summary>
    public static BomTable m_Table;
    public static BomHeader Header;
    /// <summary>
    /// During a fill, index 0 is the default assembly with an empty name, added before anything
    /// else. FillXslProcessedModelExtract relies on that slot to group singleparts that belong to
    /// no assembly. Entries are sorted only when more than this default one exist.
    /// </summary>
    public static List<BomAssembly> Assemblies;
    /// <summary>
    /// Besides the main parts read from the extract, this list also receives pseudo entries: one
    /// per assembly that has singleparts, one for singleparts outside assemblies, and one
    /// "OrphanNodes" entry per site bolt or site anchor pass. It also receives "#Split" copies made
    /// while regrouping site fasteners.
    /// </summary>
    public static List<BomMainPart> MainParts;
    public static List<BomDetailDrawing> DetailDrawings;

    /// <summary>
    /// There is one list per item kind. Each fill replaces them with new empty lists before
    /// parsing. splitItemsFromMainPart later appends clones to them, and SortGlobalItems orders
    /// each one at the end of the fill.
    /// </summary>
    public static List<BomBeamItem> BomBeams;
    public static List<BomCompoundBeamItem> BomCompoundBeams;
    public static List<BomBentBeamItem> BomBentBeams;
    public static List<BomPlateItem> BomPlates;
    public static List<BomBoltItem> BomBolts;
    /// <summary>
    /// Site bolts arrive here in three ways: directly from AppendOrphanBoltsSite, after
    /// regroupAndAssignTempOrphanBolts binds them to a main part, or as per-equal-part copies added
    /// by ComputeAllConnectedMPsForSiteBolts.
    /// </summary>
    public static List<BomBoltItem> BomBoltsSite;
    public static List<BomAnchorItem> BomAnchors;
    public static List<BomAnchorItem> BomAnchorsSite;
    public static List<BomConnectorPatternItem> BomConnectors;

    public static List<BomArticleItem> BomArticles;
    public static List<BomGratingItem> BomGratings;

    public static List<BomConcreteBeamItem> BomConcreteBeams;
    public static List<BomConcreteBeamBentItem> BomConcreteBeamsBent;
    public static List<BomTimberBeamItem> BomTimberBeams;
    public static List<BomWallItem> BomWalls;
    public static List<BomSlabItem> BomSlabs;
    public static List<BomFootingIsolatedItem> BomFootingsIsolated;


    public static eTemplateType m_BomTemplateType; // Steel/CIS2/EWS/Structured

    /// <summary>
    /// The caller's value is used while main parts and assemblies are read. After parsing it is
    /// forced to false when only the default assembly remains, so later readers see the corrected
    /// value.
    /// </summary>
    static bool m_bAssemblyLevelPresent; // Assembly Report/SinglePart Report
    /// <summary>
    /// Set during a fill, before any pseudo main parts are appended. It is true exactly when at
    /// least one main part came from the extract itself.
    /// </summary>
    static bool m_bMainPartLevelPresent; // MainPart Report/SinglePart Report
    static bool m_bIsNumPFromMP;


    /// <summary>
    /// Passed together with an eSteelObjects value to BomUtils.IsItemPresent. Every Append and Fill
    /// step consults it, so an item kind that is absent from the mask is never turned into an item
    /// at all.
    /// </summary>
    public static int m_VisibleItemsMask = 0; // objects visible in the bom
    public static string m_strTemplateName;
    /// <summary>
    /// Kernel strings for summary names. The beam and grating kernels default to "%IName" when the
    /// caller passes null. The beam kernel is also handed over as the SSummary entry when plate and
    /// grating summaries are built.
    /// </summary>
    public static string m_strBeamSumName;
    public static string m_strPlateSumName;
    public static string m_strGratingSumName;

    /// <summary>
    /// Built from dictionary keys "0", "1" and so on, and passed to evaluateTokens in WriteXml. It
    /// is null when the caller's dictionary is empty.
    /// </summary>
    public static string[] m_MappingList; // mapping values for external elements
    /// <summary>
    /// Holds the ids read from the id attribute of each selection Object node, in document order.
    /// Nodes without that attribute add nothing.
    /// </summary>
    public static List<string> m_SelectionObjs; // initial bomCons selection


    /// <summary>
    /// While the fill is parsing this returns the caller's flag; once the assembly count has been
    /// checked it returns the corrected flag.
    /// </summary>
    public static bool isAssemblyLevelPresent()
    {
      return m_bAssemblyLevelPresent;
    }

    /// <summary>
    /// DSTV templates always report a main-part level, even when the extract held no main parts;
    /// for other templates the answer comes from the last fill.
    /// </summary>
    public static bool isMainPartLevelPresent()
    {
      if (IsDstvTemplate())
      {
        return true;
      }
      return m_bMainPartLevelPresent;
    }

    /// <summary>
    /// For normal, structured and main-parts lists the answer is fixed to true; for every other
    /// template type it is the flag passed to the last fill.
    /// </summary>
    public static bool isNumPFromMPNum()
    {
      if (m_BomTemplateType == eTemplateType.kNormal || m_BomTemplateType == eTemplateType.kStructuredList || m_BomTemplateType == eTemplateType.kMainPartsList)
      {
        return true;

      }
      else
      {
        return m_bIsNumPFromMP;
      }
    }


    /// <summary>
    /// Rebuilds all static state from one model extract, in a fixed order where later steps depend
    /// on earlier ones. Regrouping site fasteners searches MainParts for equal-part ids, so main
    /// parts must be present first. Splitting clones items that already sit in the lists. The
    /// header totals must include pseudo and split main parts, and sorting comes last so that
    /// clones are ordered too. A missing header node reaches BomHeader as null, whereas missing
    /// part paths just yield empty node lists.
    /// </summary>
    public static void FillModelExtractRepr(string modelExtractName, XmlDocument modelExtractDoc, int VisibleItemsMask,
                                            eTemplateType templateType, bool bAssemblyLevelPresent, bool bIsNumPFromMP,
                                            string strBeamSumName, string strPlateSumName, string strGratingSumName,
                                            ref Dictionary<string, object> _mappingList, string strTemplateTag)
    {
      m_strTemplateTag = strTemplateTag;

      // The dictionary is read by index keys, not enumerated. Example: {"0":"A","2":"C"} has a
      // count of 2, so keys "0" and "1" are read and the array becomes ["A", null]; key "2" is
      // never read.
      if (_mappingList.Count > 0)
      {
        m_MappingList = new string[_mappingList.Count];

        for (int i = 0; i < _mappingList.Count; i++)
        {
          object value;
          // A missing key leaves value null, and that slot stays null. A value that is not a
          // string makes the cast below throw InvalidCastException.
          _mappingList.TryGetValue(i.ToString(), out value);
          m_MappingList[i] = (string)value;
        }
      }
      else
      {
        m_MappingList = null;
      }

      m_VisibleItemsMask = VisibleItemsMask;

      m_BomTemplateType = templateType;
      m_bAssemblyLevelPresent = bAssemblyLevelPresent;
      m_bIsNumPFromMP = bIsNumPFromMP;

      // A null beam kernel falls back to "%IName", the same fallback used for gratings below; an
      // empty string supplied by the caller is kept as given.
      if (strBeamSumName == null)
        m_strBeamSumName = "%IName";
      else
        m_strBeamSumName = strBeamSumName;

      // Without a caller kernel, the plate kernel is the part of BomDbAccess.C300_TypeExtern
      // before its first '%', followed by "%IThick"; for example "PL%x" becomes "PL%IThick". If
      // that text is null or contains no '%', m_strPlateSumName keeps whatever it held before this
      // call.
      if (strPlateSumName == null)
      {
        string strName = BomDbAccess.C300_TypeExtern;
        if (strName != null && strName.IndexOf('%') > -1)
        {
          strName = strName.Substring(0, strName.IndexOf('%'));
          m_strPlateSumName = strName + "%IThick";
        }
      }
      else
        m_strPlateSumName = strPlateSumName;

      if (strGratingSumName == null)
        m_strGratingSumName = "%IName";
      else
        m_strGratingSumName = strGratingSumName;


      // All lists are new on every call, so nothing from a previous extract survives. Header,
      // assemblies, main parts and drawings are rebuilt in the same way below.
      BomBentBeams = new List<BomBentBeamItem>();
      BomBeams = new List<BomBeamItem>();
      BomCompoundBeams = new List<BomCompoundBeamItem>();
      BomPlates = new List<BomPlateItem>();
      BomBolts = new List<BomBoltItem>();
      BomBoltsSite = new List<BomBoltItem>();
      BomAnchors = new List<BomAnchorItem>();
      BomAnchorsSite = new List<BomAnchorItem>();
      BomArticles = new List<BomArticleItem>();
      BomConnectors = new List<BomConnectorPatternItem>();
      BomGratings = new List<BomGratingItem>();

      BomConcreteBeams = new List<BomConcreteBeamItem>();
      BomConcreteBeamsBent = new List<BomConcreteBeamBentItem>();
      BomTimberBeams = new List<BomTimberBeamItem>();
      BomWalls = new List<BomWallItem>();
      BomSlabs = new List<BomSlabItem>();
      BomFootingsIsolated = new List<BomFootingIsolatedItem>();

      Assemblies = new List<BomAssembly>();
      MainParts = new List<BomMainPart>();
      DetailDrawings = new List<BomDetailDrawing>();

      // The header object is the one the totals and drawing counts below add to, and that WriteXml
      // and writeDstv later pass to the logic groups.
      Header = new BomHeader(modelExtractDoc.SelectSingleNode("//modelExtract/header"), modelExtractName);

      // create one default assembly
      Assemblies.Add(new BomAssembly(""));

      // fill the logation table
      m_Table = new BomTable(modelExtractDoc.SelectSingleNode("//modelExtract/tables"));

      // The selection ids are stored only; nothing in this method filters items by them.
      XmlNodeList objsList = modelExtractDoc.SelectNodes("//modelExtract/selection/Objects/Object");
      m_SelectionObjs = new List<string>(objsList.Count);

      foreach (XmlNode item in objsList)
      {
        XmlAttribute attr = BomUtils.FindAttributeByName(item.Attributes, "id");

        if (attr != null)
        {
          string id = attr.InnerXml;
          m_SelectionObjs.Add(id);
        }
      }

      // fill the mainparts
      XmlNodeList mainpartList = modelExtractDoc.SelectNodes("//modelExtract/parts/mainpart");
      // Reads main parts that sit directly under parts, outside any assembly. Those whose display
      // restriction is IsConnected are skipped. Every other one, immaterial or not, is added. An
      // immaterial one with a non-empty denotation additionally opens an assembly of that name
      // when the assembly level is on.
      foreach (XmlNode item in mainpartList)
      {
        BomMainPart mainpart = new BomMainPart(item);

        if (BomMainPart.eDisplayRestriction.IsConnected == mainpart.displayRestriction)
          continue;

        // an immaterial mainpart with a denotation also creates an assembly of that name
        if (mainpart.IsImmaterial)
        {
          // This still reads the caller's assembly flag, because the correction based on the
          // assembly count only runs after parsing.
          if (isAssemblyLevelPresent())
          {
            if (!string.IsNullOrEmpty(mainpart.denotation))
            {
              BomAssembly newAssembly = new BomAssembly(mainpart.denotation);
              Assemblies.Add(newAssembly);
            }
          }

          MainParts.Add(mainpart);
        }
        else
        {
          // normal mainpart
          MainParts.Add(mainpart);
        }
      }

      // hash the assemblies
      XmlNodeList assemblyList = modelExtractDoc.SelectNodes("//modelExtract/parts/assembly");
      // Each assembly node joins Assemblies only when the assembly level is on. Its nested main
      // parts are read either way.
      foreach (XmlNode item in assemblyList)
      {
        BomAssembly assembly = new BomAssembly(item);

        if (isAssemblyLevelPresent())
          Assemblies.Add(assembly);

        // The XPath is relative, so only main parts that are direct children of this assembly are
        // read.
        XmlNodeList mainpartList2 = item.SelectNodes("mainpart");
        foreach (XmlNode mpItem in mainpartList2)
        {
          BomMainPart mainpart = new BomMainPart(mpItem);

          bool skip = false;

          if (BomMainPart.eDisplayRestriction.IsConnected == mainpart.displayRestriction)
            skip = true;

          if (!skip)
          {
            // Without an assembly level, main parts with equal Num are merged. For example, an
            // earlier "12" with quantity 2 and a nested "12" with quantity 3 become one entry, and
            // IncreaseQuantities receives 3 and the newcomer's XQuantity. Only the first match
            // found gets the increase. With the assembly level on, j stays -1 and every nested
            // main part is kept, tagged with its assembly name.
            int j = -1;

            if (!isAssemblyLevelPresent())
            {
              for (int i = 0; i < MainParts.Count; i++)
              {
                if (MainParts[i].Num == mainpart.Num)
                {
                  j = i;
                  break;
                }
              }
            }
            else
            {
              mainpart.AssemblyName = assembly.Name;
            }

            if (j == -1)
            {
              MainParts.Add(mainpart);
            }
            else
            {
              // increase the quantities
              MainParts[j].IncreaseQuantities(mainpart.Quantity, mainpart.XQuantity);
            }
          }
        }
      }

      // This is computed before pseudo main parts are appended below, so it only counts main parts
      // that came from the extract.
      if (MainParts.Count > 0)
      {
        m_bMainPartLevelPresent = true;
      }
      else
      {
        m_bMainPartLevelPresent = false;
      }

      // If only the default assembly exists, no real assembly was kept, so the level is switched
      // off for every later reader of isAssemblyLevelPresent.
      if (Assemblies.Count <= 1)
      {
        m_bAssemblyLevelPresent = false;
      }

      // Turns singleparts into items grouped under pseudo main parts. This runs before the site
      // passes, which append pseudo entries of their own and may split main parts.
      FillXslProcessedModelExtract(modelExtractDoc);

      // orphan nodes
      AppendOrphanBolts(modelExtractDoc);
      // The site passes run after shop items and singleparts are in their lists. A main part split
      // here makes splitItemsFromMainPart clone every item already bound to it.
      AppendOrphanBoltsSite(modelExtractDoc);
      AppendOrphanAnchors(modelExtractDoc);
      AppendOrphanAnchorsSite(modelExtractDoc);
      AppendOrphanConnectors(modelExtractDoc);

      // Parts listed directly under parts are added last among the parsing steps. They carry no
      // main part, so later splits never clone them.
      AppendUnNumberedObjects(modelExtractDoc);

      // this function splits the site bolts and anchors per connected mainpart. Call it before the header is populated
      ProcessConnectionElements();


      // update the header
      foreach (BomMainPart mainpart in MainParts)
      {
        // Sums are taken over every main part, pseudo and split entries included. The MainAmount
        // counted here is overwritten after the drawing step by MainParts.Count, which gives the
        // same number because the list no longer changes after this point.
        Header.MainAmount++;
        Header.Amount += mainpart.TotalAmount;
        Header.AmountBolts += mainpart.AmountBolts;
        Header.Weight += mainpart.TotalWeight;
        Header.ExactWeight += mainpart.TotalExactWeight; // ET-007840 Total Weight for display is calculated based on rounded (display) weight
        Header.Paint += mainpart.TotalPaint;
      }


      // detail drawings
      XmlNodeList detailDrawingsList = modelExtractDoc.SelectNodes("//modelExtract/DerivedDocuments/Details/DetailFile");
      // DetailDrawings keeps every DetailFile node, but the header counts only drawings whose
      // issued state and drawing type are both visible. For example, with issued drawings and
      // main-part objects visible, an issued single-part drawing is stored but not counted. When
      // no DetailFile nodes exist, the header keeps its default drawing values.
      if (detailDrawingsList.Count > 0)
      {
        DetailDrawings = new List<BomDetailDrawing>(detailDrawingsList.Count);

        // update the default values for the header
        Header.NumberOfDrawings = 0;


        // update
        bool bIsMainPartObject = IsItemPresent(eSteelObjects.kMainPartObject);
        bool bIsSPObject = IsItemPresent(eSteelObjects.kSinglePartObject);
        bool bIsOverview = IsItemPresent(eSteelObjects.kOverviewObject);
        bool bIssuedDrawings = IsItemPresent(eSteelObjects.kIssuedDrawing);
        bool bNotIssuedDrawings = IsItemPresent(eSteelObjects.kNotIssuedDrawings);

        for (int i = 0; i < detailDrawingsList.Count; i++)
        {
          BomDetailDrawing dd = new BomDetailDrawing(detailDrawingsList[i]);
          DetailDrawings.Add(dd);

          // int.Parse throws FormatException if DrawingType is not an integer string, which aborts
          // the whole fill.
          eDrawingType dt = (eDrawingType)(int.Parse(dd.DrawingType));

          if ((bIssuedDrawings && dd.IsIssuedDrawing()) ||
              (bNotIssuedDrawings && !dd.IsIssuedDrawing()))
          {
            // Drawing types other than main part, single part and overview never pass this test,
            // so they are skipped even when their issued state is visible.
            if (false == ((dt == eDrawingType.kMainPart && bIsMainPartObject) ||
                          (dt == eDrawingType.kSinglepart && bIsSPObject) ||
                          (dt == eDrawingType.kOverview && bIsOverview)))
            {
              continue;
            }

            Header.NumberOfMPs += dd.nrMainParts;
            Header.NumberOfSPs += dd.nrSingleParts;
            Header.NumberOfOverviews += dd.nrOverviews;
            Header.NumberOfDetails += dd.DetailObjects.Count;
            Header.NumberOfDrawings++;
          }
        }
      }

      // ET-007838: count the mainparts after all of them are in place
      // (this should be safe since we are not changing the MainParts.Count anymore
      // after this point)
      Header.MainAmount = MainParts.Count;

      // Sorting runs last, so items cloned by splits and the pseudo main parts are ordered
      // together with everything else.
      SortGlobalItems();
    }

    /// <summary>
    /// Only templates tagged "UseAllConnObjIds" copy site bolts and anchors per equal part; for
    /// every other template the site lists are left as regrouping produced them.
    /// </summary>
    static void ProcessConnectionElements()
    {
      if (IsSiteBoltLocationTemplate)
      {
        ComputeAllConnectedMPsForSiteBolts();
        ComputeAllConnectedMPsForSiteAnchors();
      }
    }

    /// <summary>
    /// Get all the bolts and anchors.
    /// </summary>
    public static List<BomBoltItem> getAllBolts()
    {
      // Anchors can join this list because they are handled as bolt items. The order is shop
      // bolts, site bolts, shop anchors, site anchors, and a new list is built on each call.
      List<BomBoltItem> allBolts = new List<BomBoltItem>();

      allBolts.AddRange(BomBolts);
      allBolts.AddRange(BomBoltsSite);
      allBolts.AddRange(BomAnchors);
      allBolts.AddRange(BomAnchorsSite);

      return allBolts;
    }

    /// <summary>
    /// Adds parts listed directly under parts, outside main parts and assemblies. Each gets
    /// quantity 1, main part id 0 and a null main part reference. A part is kept only when its kind
    /// is visible in the mask and the item's usedForList accepts it.
    /// </summary>
    public static void AppendUnNumberedObjects(XmlDocument bomXml)
    {
      // if an element does not have a number, don't let the report be incomplete,
      // so add a default number for it to appear inside the report file


      long defaultQuantity = 1; // is summed up...
      long defaultMainpartId = 0; // unnumbered items do not belong to a mainpart
      BomMainPart mainpart = null;

      // The method works on a clone because AppendChild below moves each part node out of its
      // parent into the new wrapper. Doing that on bomXml would alter the document that the caller
      // and the remaining steps still read.
      XmlDocument cloneDoc = (XmlDocument)bomXml.Clone();

      foreach (XmlNode item in cloneDoc.SelectNodes("//modelExtract/parts/part"))
      {
        XmlAttribute classAttr = BomUtils.FindAttributeByName(item.Attributes, "class");
        string strClass = "";
        if (classAttr != null)
          strClass = classAttr.Value;

        // The wrapper is an element named part that holds the original part. The item constructors
        // therefore receive a node with a part child, the same shape FillXslSingleParts passes
        // them for singleparts.
        XmlNode partNode = cloneDoc.CreateNode(XmlNodeType.Element, "part", "");
        partNode.AppendChild(item);


        // Class names not listed fall to default and are dropped. "PolyBeam" is handled as a beam,
        // and both spellings "CoumpoundBeam" and "CompoundBeam" as compound beams.
        switch (strClass)
        {
          default:
            break;

          case "PolyBeam":
          case "Beam":
            // A beam is considered when any beam-related kind is visible. If plain beams are not
            // visible, only beams with a valid saw cut (when saw-cut beams are visible) or with
            // holes (when beams with holes are visible) are kept. Example: with only
            // kBeamWithHoles in the mask, a beam without holes is dropped even if usedForList
            // accepts it.
            if (IsItemPresent(eSteelObjects.kBeam) || IsItemPresent(eSteelObjects.kCompoundBeam) || IsItemPresent(eSteelObjects.kBeamWithSawCuts) || IsItemPresent(eSteelObjects.kBeamWithHoles))
            {
              BomBeamItem beam = new BomBeamItem(partNode, defaultMainpartId, mainpart);

              bool force = true;
              if (false == IsItemPresent(eSteelObjects.kBeam))
              {
                // it has to have either sawcuts or holes...
                force = (IsItemPresent(eSteelObjects.kBeamWithSawCuts) && beam.HasValidSawCut) ||
                        (IsItemPresent(eSteelObjects.kBeamWithHoles) && beam.hasHoles());
              }

              // The quantity is set to 1 regardless of what the node holds; identical items are
              // summed later, when the report groups identical children.
              beam.Quantity = defaultQuantity;
              if (beam.usedForList() && force)
              {
                BomBeams.Add(beam);
              }
            }
            break;

          case "BentBeam":
            if (IsItemPresent(eSteelObjects.kBentBeam))
            {
              BomBentBeamItem bentBeam = new BomBentBeamItem(partNode, defaultMainpartId, mainpart);
              bentBeam.Quantity = defaultQuantity;
              if (bentBeam.usedForList())
              {
                BomBentBeams.Add(bentBeam);
              }
            }
            break;

          case "CoumpoundBeam": // sic!
          case "CompoundBeam":
            // A compound beam is read when plain beams, plates or compound beams are visible, not
            // only when compound beams are.
            if (IsItemPresent(eSteelObjects.kBeam) || IsItemPresent(eSteelObjects.kPlate) || IsItemPresent(eSteelObjects.kCompoundBeam))
            {
              BomCompoundBeamItem coumpoundBeam = new BomCompoundBeamItem(partNode, defaultMainpartId, mainpart);
              coumpoundBeam.Quantity = defaultQuantity;
              if (coumpoundBeam.usedForList())
              {
                BomCompoundBeams.Add(coumpoundBeam);
              }
            }
            break;

          case "Plate":
            if (IsItemPresent(eSteelObjects.kPlate))
            {
              BomPlateItem plate = new BomPlateItem(partNode, defaultMainpartId, mainpart);
              plate.Quantity = defaultQuantity;
              if (plate.usedForList())
              {
                BomPlates.Add(plate);
              }
            }
            break;

          case "Grating":
            if (IsItemPresent(eSteelObjects.kGrating))
            {
              BomGratingItem grating = new BomGratingItem(partNode, defaultMainpartId, mainpart);

              grating.Quantity = defaultQuantity;
              if (grating.usedForList())
              {
                BomGratings.Add(grating);
              }
            }
            break;

          case "SpecialPart":
            if (IsItemPresent(eSteelObjects.kArticle))
            {
              BomArticleItem article = new BomArticleItem(partNode, defaultMainpartId, mainpart);
              article.Quantity = defaultQuantity;
              if (article.usedForList())
              {
                BomArticles.Add(article);
              }
            }
            break;


          case "ConcreteBeam":
            if (IsItemPresent(eSteelObjects.kConcreteBeam))
            {
              BomConcreteBeamItem concreteBeam = new BomConcreteBeamItem(partNode, defaultMainpartId, mainpart);
              concreteBeam.Quantity = defaultQuantity;
              if (concreteBeam.usedForList())
              {
                BomConcreteBeams.Add(concreteBeam);
              }
            }
            break;


          case "ConcreteBeamBent":
            if (IsItemPresent(eSteelObjects.kConcreteBeamBent))
            {
              BomConcreteBeamBentItem concreteBeamBent = new BomConcreteBeamBentItem(partNode, defaultMainpartId, mainpart);
              concreteBeamBent.Quantity = defaultQuantity;
              if (concreteBeamBent.usedForList())
              {
                BomConcreteBeamsBent.Add(concreteBeamBent);
              }
            }
            break;


          case "TimberBeam":
            if (IsItemPresent(eSteelObjects.kTimberBeam))
            {
              BomTimberBeamItem reference = new BomTimberBeamItem(partNode, defaultMainpartId, mainpart);
              reference.Quantity = defaultQuantity;
              if (reference.usedForList())
              {
                BomTimberBeams.Add(reference);
              }
            }
            break;


          case "Wall":
            if (IsItemPresent(eSteelObjects.kWall))
            {
              BomWallItem wall = new BomWallItem(partNode, defaultMainpartId, mainpart);
              wall.Quantity = defaultQuantity;
              if (wall.usedForList())
              {
                BomWalls.Add(wall);
              }
            }
            break;


          case "Slab":
            if (IsItemPresent(eSteelObjects.kSlab))
            {
              BomSlabItem slab = new BomSlabItem(partNode, defaultMainpartId, mainpart);
              slab.Quantity = defaultQuantity;
              if (slab.usedForList())
              {
                BomSlabs.Add(slab);
              }
            }
            break;


          case "FootingIsolated":
            if (IsItemPresent(eSteelObjects.kFootingIsolated))
            {
              BomFootingIsolatedItem reference = new BomFootingIsolatedItem(partNode, defaultMainpartId, mainpart);
              reference.Quantity = defaultQuantity;
              if (reference.usedForList())
              {
                BomFootingsIsolated.Add(reference);
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Every list first gets its lexical sort key built, because the quicksort compares those keys;
    /// each list is then sorted in place. Main parts build their keys with BuildMPLexSortingString.
    /// Assemblies are sorted only when more than the default one exists.
    /// </summary>
    static void SortGlobalItems()
    {
      // fill lexicalKey string
      for (int idx = 0; idx < BomBeams.Count; idx++)
      {
        BomBeams[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomBentBeams.Count; idx++)
      {
        BomBentBeams[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomCompoundBeams.Count; idx++)
      {
        BomCompoundBeams[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomPlates.Count; idx++)
      {
        BomPlates[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomGratings.Count; idx++)
      {
        BomGratings[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomArticles.Count; idx++)
      {
        BomArticles[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomConcreteBeams.Count; idx++)
      {
        BomConcreteBeams[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomConcreteBeamsBent.Count; idx++)
      {
        BomConcreteBeamsBent[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomTimberBeams.Count; idx++)
      {
        BomTimberBeams[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomWalls.Count; idx++)
      {
        BomWalls[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomSlabs.Count; idx++)
      {
        BomSlabs[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomFootingsIsolated.Count; idx++)
      {
        BomFootingsIsolated[idx].BuildLexSortingString(true);
      }

      for (int idx = 0; idx < BomBolts.Count; idx++)
      {
        BomBolts[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomBoltsSite.Count; idx++)
      {
        BomBoltsSite[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomAnchors.Count; idx++)
      {
        BomAnchors[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomAnchorsSite.Count; idx++)
      {
        BomAnchorsSite[idx].BuildLexSortingString(true);
      }
      for (int idx = 0; idx < BomConnectors.Count; idx++)
      {
        BomConnectors[idx].BuildLexSortingString(true);
      }

      BomItem dummy;

      dummy = new BomBeamItem();
      // ArrayList.Adapter wraps the same List, so the sort reorders BomBeams itself. An empty list
      // passes the range 0 to -1. The dummy of the matching type is passed by reference for the
      // sort's own use.
      BomUtils.QSortBomItems(ArrayList.Adapter(BomBeams), 0, BomBeams.Count - 1, ref dummy, false);

      dummy = new BomBentBeamItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomBentBeams), 0, BomBentBeams.Count - 1, ref dummy, false);

      dummy = new BomCompoundBeamItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomCompoundBeams), 0, BomCompoundBeams.Count - 1, ref dummy, false);

      dummy = new BomPlateItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomPlates), 0, BomPlates.Count - 1, ref dummy, false);

      dummy = new BomGratingItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomGratings), 0, BomGratings.Count - 1, ref dummy, false);

      dummy = new BomArticleItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomArticles), 0, BomArticles.Count - 1, ref dummy, false);

      dummy = new BomConcreteBeamItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomConcreteBeams), 0, BomConcreteBeams.Count - 1, ref dummy, false);

      dummy = new BomConcreteBeamBentItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomConcreteBeamsBent), 0, BomConcreteBeamsBent.Count - 1, ref dummy, false);

      dummy = new BomTimberBeamItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomTimberBeams), 0, BomTimberBeams.Count - 1, ref dummy, false);

      dummy = new BomWallItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomWalls), 0, BomWalls.Count - 1, ref dummy, false);

      dummy = new BomSlabItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomSlabs), 0, BomSlabs.Count - 1, ref dummy, false);

      dummy = new BomFootingIsolatedItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomFootingsIsolated), 0, BomFootingsIsolated.Count - 1, ref dummy, false);

      dummy = new BomBoltItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomBolts), 0, BomBolts.Count - 1, ref dummy, false);

      dummy = new BomBoltItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomBoltsSite), 0, BomBoltsSite.Count - 1, ref dummy, false);

      dummy = new BomAnchorItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomAnchors), 0, BomAnchors.Count - 1, ref dummy, false);

      dummy = new BomAnchorItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomAnchorsSite), 0, BomAnchorsSite.Count - 1, ref dummy, false);

      dummy = new BomConnectorPatternItem();
      BomUtils.QSortBomItems(ArrayList.Adapter(BomConnectors), 0, BomConnectors.Count - 1, ref dummy, false);

      if (MainParts.Count > 0)
      {
        for (int idx = 0; idx < MainParts.Count; idx++)
        {
          MainParts[idx].BuildMPLexSortingString();
        }

        // The scratch main part is copied from the first entry, which is why this block needs at
        // least one main part.
        BomMainPart mpDummy = new BomMainPart(MainParts[0]);
        BomUtils.QSortMainParts(MainParts, 0, MainParts.Count - 1, ref mpDummy);
      }

      if (Assemblies.Count > 1)
      {
        // After this sort the default empty-named assembly may no longer sit at index 0.
        BomAssembly asmDummy = new BomAssembly("");
        BomUtils.QSortAssemblies(Assemblies, 0, Assemblies.Count - 1, ref asmDummy);
      }
    }

    /// <summary>
    /// Fills Summary on every global item, but only for normal, summary and summary-types
    /// templates, returning true for those and false for all others. Beams, compound, concrete and
    /// timber beams use the beam kernel; bent and bent concrete beams use the bent-beam builder;
    /// plates, walls, slabs and isolated footings use the plate kernel; gratings use their own.
    /// Bolts, anchors and connectors get fixed strings.
    /// </summary>
    public static bool FillSummaryNameForGlobalObjects(ref BomUnits bomUnits)
    {
      // these attributes can be set differently for some templates
      if (m_BomTemplateType == eTemplateType.kNormal || m_BomTemplateType == eTemplateType.kSummaryList || m_BomTemplateType == eTemplateType.kSummaryTypesList)
      {
        foreach (BomBeamItem item in BomBeams)
        {
          FindSummaryNameBeam(ref m_strBeamSumName, item, ref bomUnits);
        }

        foreach (BomBentBeamItem item in BomBentBeams)
        {
          FindSummaryNameBentBeam(ref m_strBeamSumName, item, ref bomUnits);
        }

        foreach (BomCompoundBeamItem item in BomCompoundBeams)
        {
          FindSummaryNameBeam(ref m_strBeamSumName, item, ref bomUnits);
        }

        foreach (BomPlateItem item in BomPlates)
        {
          FindSummaryNamePlate(ref m_strPlateSumName, item, ref bomUnits);
        }

        foreach (BomGratingItem item in BomGratings)
        {
          FindSummaryNameGrating(ref m_strGratingSumName, item, ref bomUnits);
        }

        foreach (BomConcreteBeamItem item in BomConcreteBeams)
        {
          FindSummaryNameBeam(ref m_strBeamSumName, item, ref bomUnits);
        }

        foreach (BomConcreteBeamBentItem item in BomConcreteBeamsBent)
        {
          FindSummaryNameBentBeam(ref m_strBeamSumName, item, ref bomUnits);
        }

        foreach (BomTimberBeamItem item in BomTimberBeams)
        {
          FindSummaryNameBeam(ref m_strBeamSumName, item, ref bomUnits);
        }

        foreach (BomWallItem item in BomWalls)
        {
          FindSummaryNamePlate(ref m_strPlateSumName, item, ref bomUnits);
        }

        foreach (BomSlabItem item in BomSlabs)
        {
          FindSummaryNamePlate(ref m_strPlateSumName, item, ref bomUnits);
        }

        foreach (BomFootingIsolatedItem item in BomFootingsIsolated)
        {
          FindSummaryNamePlate(ref m_strPlateSumName, item, ref bomUnits);
        }

        foreach (BomBoltItem item in BomBolts)
        {
          // The parts are joined without separators. Example: set "S1", standard "ISO", diameter
          // 16, length 60, material "M" and coating "C" give "S1ISO1660MC", so summaries that
          // differ only at the joins can come out identical.
          item.Summary = item.SetName + item.Standard + item.Diameter.ToString() + item.BoltLength.ToString() + item.MaterialName + item.CoatingName;
        }

        foreach (BomBoltItem item in BomBoltsSite)
        {
          item.Summary = item.SetName + item.Standard + item.Diameter.ToString() + item.BoltLength.ToString() + item.MaterialName + item.CoatingName;
        }

        foreach (BomAnchorItem item in BomAnchors)
        {
          item.Summary = item.SetName + item.Standard + item.Diameter.ToString() + item.BoltLength.ToString() + item.MaterialName + item.CoatingName;
        }

        foreach (BomAnchorItem item in BomAnchorsSite)
        {
          item.Summary = item.SetName + item.Standard + item.Diameter.ToString() + item.BoltLength.ToString() + item.MaterialName + item.CoatingName;
        }

        foreach (BomConnectorPatternItem item in BomConnectors)
        {
          // Every connector pattern gets the same summary, the generic object name stored for
          // kConnectorPattern.
          item.Summary = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kConnectorPattern];
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// For each assembly node that has singlepart children, this marks matching assemblies, adds a
    /// pseudo main part named after the assembly and turns the singleparts into items bound to it.
    /// Singleparts directly under parts are then grouped under one more pseudo main part built from
    /// the default assembly. The method always returns true.
    /// </summary>
    static bool FillXslProcessedModelExtract(XmlDocument bomSrcXml)
    {

      // singleparts list XML for each assembly
      XmlNodeList singlePartsList;
      XmlNodeList assemblyList = bomSrcXml.SelectNodes("//modelExtract/parts/assembly");

      foreach (XmlNode assemblyNode in assemblyList)
      {
        singlePartsList = assemblyNode.SelectNodes("singlepart");
        if (singlePartsList.Count == 0)
          continue;

        // A fresh BomAssembly is parsed from the node only to obtain its name; the instance itself
        // is never added to Assemblies.
        BomAssembly assemblyProper = new BomAssembly(assemblyNode);

        // mark this assembly name (need for CIS2 export)
        foreach (BomAssembly xAssembly in Assemblies)
        {
          if (xAssembly.Name == assemblyProper.Name)
          {
            xAssembly.bXslContainsSingleparts = true;
          }
        }

        // Create a "pseudo" basepart for this assembly
        BomMainPart bmpAssembly = new BomMainPart(assemblyProper.Name);
        // The pseudo main part's Num is fifty spaces. Its BasePart and Id are the assembly name,
        // the same string the singlepart items receive as MainPartId, and that shared string is
        // what binds the items to this entry.
        bmpAssembly.Num = "";
        for (int q=0; q < 50; q++ )
          bmpAssembly.Num += " ";
        bmpAssembly.BasePart = assemblyProper.Name;
        bmpAssembly.BasePartName = "-";
        bmpAssembly.AssemblyName = assemblyProper.Name;
        bmpAssembly.Id = assemblyProper.Name;
        bmpAssembly.Quantity = 1;
        bmpAssembly.XQuantity = 1;
        MainParts.Add(bmpAssembly);
        // The items created for these singleparts take the assembly name as MainPartId,
        // MainPartNum and strXslAssemblyName.
        FillXslSingleParts(singlePartsList, assemblyProper.Name);
      }

      // singleparts list XML for an empty assembly (MPs, MPBs, CPs not allocated to any assemblies)
      singlePartsList = bomSrcXml.SelectNodes("//modelExtract/parts/singlepart");
      // The default assembly is marked even when no standalone singleparts exist.
      Assemblies[0].bXslContainsSingleparts = true;

      if (singlePartsList.Count > 0)
      {
        // Create a "pseudo" basepart for this StandAloneSingleParts group
        BomMainPart bmpAssembly = new BomMainPart(Assemblies[0].Name);
        // This is the same kind of pseudo entry as above, for singleparts outside assemblies. Its
        // names come from the default assembly, whose name is the empty string, matching the ""
        // passed to FillXslSingleParts below.
        bmpAssembly.Num = "";
        for (int q=0; q < 50; q++ )
          bmpAssembly.Num += " ";
        bmpAssembly.BasePart = Assemblies[0].Name;
        bmpAssembly.BasePartName = "-";
        bmpAssembly.AssemblyName = Assemblies[0].Name;
        bmpAssembly.Id = Assemblies[0].Name;
        bmpAssembly.Quantity = 1;
        bmpAssembly.XQuantity = 1;
        MainParts.Add(bmpAssembly);
        FillXslSingleParts(singlePartsList, "");
      }

      return true;
    }


    /// <summary>
    /// Turns each singlepart node into one item, choosing the kind from the class attribute of its
    /// first part child; a singlepart with no part child fails on that lookup. Each item is built
    /// with 1 as its second constructor argument and no main part object. MainPartId, MainPartNum
    /// and strXslAssemblyName are then all set to the assembly name. The visibility rules match
    /// AppendUnNumberedObjects, and the method always returns true.
    /// </summary>
    static bool FillXslSingleParts(XmlNodeList singlePartsList, string assemblyName)
    {
      foreach (XmlNode item in singlePartsList)
      {
        XmlNodeList singlePartsPartNodes = item.SelectNodes("part");
        string strClass = "";
        // Only the first part child decides the kind; any further part children do not change the
        // choice of constructor.
        XmlAttribute classAttr = BomUtils.FindAttributeByName(singlePartsPartNodes[0].Attributes, "class");
        if (classAttr != null)
          strClass = classAttr.Value;

        switch (strClass)
        {
          default:
            break;

          case "PolyBeam":
          case "Beam":
            if (IsItemPresent(eSteelObjects.kBeam) || IsItemPresent(eSteelObjects.kCompoundBeam) || IsItemPresent(eSteelObjects.kBeamWithSawCuts) || IsItemPresent(eSteelObjects.kBeamWithHoles))
            {
              BomBeamItem beam = new BomBeamItem(item, 1, null);
              beam.MainPartId = assemblyName;
              beam.MainPartNum = assemblyName;
              beam.strXslAssemblyName = assemblyName;
              bool force = true;
              // This is the same rule as for unnumbered beams: without plain beams visible, a beam
              // survives only through a visible saw-cut kind with HasValidSawCut or a visible
              // holes kind with hasHoles().
              if (false == IsItemPresent(eSteelObjects.kBeam))
              {
                // it has to have either sawcuts or holes...
                force = (IsItemPresent(eSteelObjects.kBeamWithSawCuts) && beam.HasValidSawCut) ||
                        (IsItemPresent(eSteelObjects.kBeamWithHoles) && beam.hasHoles());
              }
              if (beam.usedForList() && force)
              {
                BomBeams.Add(beam);
              }
            }
            break;

          case "BentBeam":
            if (IsItemPresent(eSteelObjects.kBentBeam))
            {
              BomBentBeamItem bentBeam = new BomBentBeamItem(item, 1, null);
              bentBeam.MainPartId = assemblyName;
              bentBeam.MainPartNum = assemblyName;
              bentBeam.strXslAssemblyName = assemblyName;
              if (bentBeam.usedForList())
              {
                BomBentBeams.Add(bentBeam);
              }
            }
            break;

          case "CoumpoundBeam": // sic!
          case "CompoundBeam":
            if (IsItemPresent(eSteelObjects.kBeam) || IsItemPresent(eSteelObjects.kPlate) || IsItemPresent(eSteelObjects.kCompoundBeam))
            {
              BomCompoundBeamItem coumpoundBeam = new BomCompoundBeamItem(item, 1, null);
              coumpoundBeam.MainPartId = assemblyName;
              coumpoundBeam.MainPartNum = assemblyName;
              coumpoundBeam.strXslAssemblyName = assemblyName;
              if (coumpoundBeam.usedForList())
              {
                BomCompoundBeams.Add(coumpoundBeam);
              }
            }
            break;

          case "Plate":
            if (IsItemPresent(eSteelObjects.kPlate))
            {
              BomPlateItem plate = new BomPlateItem(item, 1, null);
              plate.MainPartId = assemblyName;
              plate.MainPartNum = assemblyName;
              plate.strXslAssemblyName = assemblyName;
              if (plate.usedForList())
              {
                BomPlates.Add(plate);
              }
            }
            break;

          case "Grating":
            if (IsItemPresent(eSteelObjects.kGrating))
            {
              BomGratingItem grating = new BomGratingItem(item, 1, null);
              grating.MainPartId = assemblyName;
              grating.MainPartNum = assemblyName;
              grating.strXslAssemblyName = assemblyName;
              if (grating.usedForList())
              {
                BomGratings.Add(grating);
              }
            }
            break;

          case "SpecialPart":
            if (IsItemPresent(eSteelObjects.kArticle))
            {
              BomArticleItem article = new BomArticleItem(item, 1, null);
              article.MainPartId = assemblyName;
              article.MainPartNum = assemblyName;
              article.strXslAssemblyName = assemblyName;
              if (article.usedForList())
              {
                BomArticles.Add(article);
              }
            }
            break;


          case "ConcreteBeam":
            if (IsItemPresent(eSteelObjects.kConcreteBeam))
            {
              BomConcreteBeamItem concreteBeam = new BomConcreteBeamItem(item, 1, null);
              concreteBeam.MainPartId = assemblyName;
              concreteBeam.MainPartNum = assemblyName;
              concreteBeam.strXslAssemblyName = assemblyName;
              if (concreteBeam.usedForList())
              {
                BomConcreteBeams.Add(concreteBeam);
              }
            }
            break;


          case "ConcreteBeamBent":
            if (IsItemPresent(eSteelObjects.kConcreteBeamBent))
            {
              BomConcreteBeamBentItem concreteBeamBent = new BomConcreteBeamBentItem(item, 1, null);
              concreteBeamBent.MainPartId = assemblyName;
              concreteBeamBent.MainPartNum = assemblyName;
              concreteBeamBent.strXslAssemblyName = assemblyName;
              if (concreteBeamBent.usedForList())
              {
                BomConcreteBeamsBent.Add(concreteBeamBent);
              }
            }
            break;


          case "TimberBeam":
            if (IsItemPresent(eSteelObjects.kTimberBeam))
            {
              BomTimberBeamItem reference = new BomTimberBeamItem(item, 1, null);
              reference.MainPartId = assemblyName;
              reference.MainPartNum = assemblyName;
              reference.strXslAssemblyName = assemblyName;
              if (reference.usedForList())
              {
                BomTimberBeams.Add(reference);
              }
            }
            break;


          case "Wall":
            if (IsItemPresent(eSteelObjects.kWall))
            {
              BomWallItem wall = new BomWallItem(item, 1, null);
              wall.MainPartId = assemblyName;
              wall.MainPartNum = assemblyName;
              wall.strXslAssemblyName = assemblyName;
              if (wall.usedForList())
              {
                BomWalls.Add(wall);
              }
            }
            break;


          case "Slab":
            if (IsItemPresent(eSteelObjects.kSlab))
            {
              BomSlabItem slab = new BomSlabItem(item, 1, null);
              slab.MainPartId = assemblyName;
              slab.MainPartNum = assemblyName;
              slab.strXslAssemblyName = assemblyName;
              if (slab.usedForList())
              {
                BomSlabs.Add(slab);
              }
            }
            break;


          case "FootingIsolated":
            if (IsItemPresent(eSteelObjects.kFootingIsolated))
            {
              BomFootingIsolatedItem reference = new BomFootingIsolatedItem(item, 1, null);
              reference.MainPartId = assemblyName;
              reference.MainPartNum = assemblyName;
              reference.strXslAssemblyName = assemblyName;
              if (reference.usedForList())
              {
                BomFootingsIsolated.Add(reference);
              }
            }
            break;
        }
      }
      return true;
    }

    /// <summary>
    /// True only for structured lists and main-parts lists; every other template type counts as
    /// unstructured.
    /// </summary>
    public static bool isTemplateStructured()
    {
      if (m_BomTemplateType == eTemplateType.kStructuredList || m_BomTemplateType == eTemplateType.kMainPartsList)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Builds the logic group tree for the template type, computes and merges its values, replaces
    /// tokens and evaluates expressions, then writes it to the process XML file and returns the
    /// tree. It reads Header and every list through the logic groups, so it must follow a fill.
    /// FillSummaryNameForGlobalObjects must also run first if summaries are to appear.
    /// </summary>
    public static BomLogicGroupTop WriteXml(ref BomUnits bomUnits)
    {
      LogicSummaryInfo logicSummaryInfo = new LogicSummaryInfo();

      // set the template name in the header
      Header.Template = m_strTemplateName;
      Header.TemplateType = (int)m_BomTemplateType;

      // prepare the file
      System.Xml.XmlTextWriter bomOutputXml = new System.Xml.XmlTextWriter(BomUtils.GetProcessXMLFullPath(), System.Text.Encoding.Unicode);
      // The file opened above at BomUtils.GetProcessXMLFullPath is written as UTF-16
      // (Encoding.Unicode), and any existing file there is replaced.
      bomOutputXml.WriteStartDocument();
      bomOutputXml.WriteComment("Xml by Autodesk");

      // fill the list of logic groups
      BomLogicGroupTop logicGroupHead = BomLogicGroup.createAllStructure(m_BomTemplateType);
      logicGroupHead.setHeader(Header);
      // Item values come first, identical children are merged next, and group values are computed
      // only after merging, so the totals are taken over the merged groups.
      logicGroupHead.calculateValuesForItems();
      logicGroupHead.groupIdenticalChildren();
      logicGroupHead.calculateValues();

      // make the replacements
      logicGroupHead.evaluateTokens(m_MappingList, ref bomUnits);
      // Tokens are replaced using m_MappingList before expressions are evaluated, and both steps
      // use the unit settings in bomUnits.
      logicGroupHead.evaluateExpressions(ref bomUnits);

      logicGroupHead.writeXml(ref bomOutputXml, ref logicSummaryInfo);

      // Flushing and closing before returning ensures the file is complete for whoever reads it
      // next; the returned tree stays usable after the writer is closed.
      bomOutputXml.Flush();
      bomOutputXml.Close();

      return logicGroupHead;
    }

    /// <summary>
    /// Collects site bolt patterns from the parts level and from inside assemblies. Each is first
    /// bound to a new "OrphanNodes" pseudo main part. Sets connected to a main part are kept for
    /// regrouping, except with DSTV templates, where they go straight to BomBoltsSite. Explodable
    /// sets may first be split into components. The kept items are finally handed to
    /// regroupAndAssignTempOrphanBolts.
    /// </summary>
    static void AppendOrphanBoltsSite(XmlDocument xmlDoc)
    {
      if (!IsItemPresent(eSteelObjects.kBoltPatternOnSite))
        return;

      XmlNodeList orphanBoltsPatternOnSites = xmlDoc.SelectNodes("//modelExtract/parts/boltPatternOnSite");
      XmlNodeList boltsInAssemblies = xmlDoc.SelectNodes("//modelExtract/parts/assembly/boltPatternOnSite");

      // The pseudo main part is added only when at least one site bolt node exists, even if every
      // node is rejected afterwards.
      int cnt = orphanBoltsPatternOnSites.Count + boltsInAssemblies.Count;
      if (cnt > 0)
      {
        List<BomBoltItem> boltsToBeKept = new List<BomBoltItem>(cnt);

        // The pseudo entry has BasePart "OrphanNodes", Num of five spaces and quantity 1; every
        // site bolt starts bound to it.
        BomMainPart mp = new BomMainPart("-");
        mp.Num = "     ";
        mp.BasePart = "OrphanNodes";
        mp.Quantity = 1;
        mp.XQuantity = 1;
        MainParts.Add(mp);

        XmlNodeList XmlNodeList;

        // Pass 0 reads site bolt patterns directly under parts and pass 1 those inside assemblies;
        // both passes are handled identically.
        for (int k = 0; k < 2; k++)
        {
          if (k == 0)
            XmlNodeList = orphanBoltsPatternOnSites;
          else
            XmlNodeList = boltsInAssemblies;

          foreach (XmlNode item in XmlNodeList)
          {
            BomBoltItem bolts = new BomBoltItem(item, 1);
            if (bolts.usedForList())
            {
              // Check if to use anchors
              if (!IsItemPresent(eSteelObjects.kAnchorPatternOnSite) && bolts.isTieBolt)
                continue;
              // Check if to use sitebolts
              if (!IsItemPresent(eSteelObjects.kBoltPatternOnSite) && !bolts.isTieBolt)
                continue;

              // This binding holds for items that go straight to BomBoltsSite. Items matched
              // during regrouping are rebound there to a real main part.
              bolts.MainPartId = mp.BasePart;
              bolts.MainPartNum = mp.Num;

              // Sets are exploded into components when exploded bolts are visible, or when a DSTV
              // template has mapping bolts visible. Example: a set with 3 components and 2 table
              // mappings under DSTV contributes its first 2 components.
              if (ExplodedBoltsPresent() || (IsDstvTemplate() && MappingBoltsPresent()))
              {
                if (bolts.isExplodable())
                {
                  BomBoltItem[] allBolts = bolts.getAllFromBoltSet();
                  int nrItems = getNumberOfNeccessaryBoltComponents(bolts, allBolts.Length);

                  // A set whose first connected main part id is non-empty goes to regrouping,
                  // except with DSTV templates. An empty id, or any DSTV template, sends the item
                  // straight to the site list with the orphan binding.
                  if (!string.IsNullOrEmpty(bolts.connectedElements.getFirstMainpartId()) && !IsDstvTemplate())
                  {
                    // if the bolts and connected mainparts are structured evaluate all of them in the xsl in order to create a seperated mainpart
                    for (int i = 0; i < nrItems; i++)
                      boltsToBeKept.Add(allBolts[i]);
                  }
                  else
                  {
                    for (int i = 0; i < nrItems; i++)
                      BomBoltsSite.Add(allBolts[i]);
                  }
                }
                else
                {
                  if (!string.IsNullOrEmpty(bolts.connectedElements.getFirstMainpartId()) && !IsDstvTemplate())
                    boltsToBeKept.Add(bolts);
                  else
                    BomBoltsSite.Add(bolts);
                }
              }
              else
              {
                if (!string.IsNullOrEmpty(bolts.connectedElements.getFirstMainpartId()) && !IsDstvTemplate())
                  boltsToBeKept.Add(bolts);
                else
                  BomBoltsSite.Add(bolts);
              }
            }
          }
        }

        // Regrouping binds the kept bolts to the main parts that list their connected id and may
        // split those main parts by quantity.
        regroupAndAssignTempOrphanBolts(boltsToBeKept);
      }
    }

    /// <summary>
    /// This works like AppendOrphanBoltsSite for site anchors. It has no tie-bolt filter, and
    /// explosion depends only on exploded anchors being visible, not on DSTV mapping bolts. Anchors
    /// rejected by usedForList are skipped before they are bound to the pseudo main part.
    /// </summary>
    static void AppendOrphanAnchorsSite(XmlDocument xmlDoc)
    {
      if (!IsItemPresent(eSteelObjects.kAnchorPatternOnSite))
        return;

      XmlNodeList orphanAnchorsPatternOnSites = xmlDoc.SelectNodes("//modelExtract/parts/anchorPatternOnSite");
      XmlNodeList anchorsInAssemblies = xmlDoc.SelectNodes("//modelExtract/parts/assembly/anchorPatternOnSite");

      if (orphanAnchorsPatternOnSites.Count > 0 || anchorsInAssemblies.Count > 0)
      {
        if (IsItemPresent(eSteelObjects.kAnchorPatternOnSite))
        {
          List<BomAnchorItem> anchorsToBeKept = new List<BomAnchorItem>();

          BomMainPart mp = new BomMainPart("-");
          mp.Num = "     ";
          mp.BasePart = "OrphanNodes";
          mp.Quantity = 1;
          mp.XQuantity = 1;
          MainParts.Add(mp);

          XmlNodeList XmlNodeList;

          for (int k = 0; k < 2; k++)
          {
            if (k == 0)
              XmlNodeList = orphanAnchorsPatternOnSites;
            else
              XmlNodeList = anchorsInAssemblies;

            foreach (XmlNode item in XmlNodeList)
            {
              // Each anchor starts bound to the "OrphanNodes" pseudo entry built above, just as
              // site bolts do.
              BomAnchorItem anchors = new BomAnchorItem(item, 1);

              // ET-008908 : this was set right after since this way we also skip the MainPartBasePartNumsList on the next step
              if (false == anchors.usedForList())
                continue;

              anchors.MainPartId = mp.BasePart;
              anchors.MainPartNum = mp.Num;

              if (ExplodedAnchorsPresent())
              {
                if (anchors.isExplodable())
                {
                  BomAnchorItem[] allAnchors = anchors.getAllFromAnchorSet();
                  int nrItems = getNumberOfNeccessaryAnchorComponents(anchors, allAnchors.Length);

                  // The routing matches the bolt pass: anchors connected to a main part are
                  // regrouped except in DSTV; the rest go to BomAnchorsSite with the orphan
                  // binding.
                  if (!string.IsNullOrEmpty(anchors.connectedElements.getFirstMainpartId()) && !IsDstvTemplate())
                  {
                    // if the bolts and connected mainparts are structured evaluate all of them in the xsl in order to create a seperated mainpart
                    for (int i = 0; i < nrItems; i++)
                      anchorsToBeKept.Add(allAnchors[i]);
                  }
                  else
                  {
                    for (int i = 0; i < nrItems; i++)
                      BomAnchorsSite.Add(allAnchors[i]);
                  }
                }
                else
                {
                  if (!string.IsNullOrEmpty(anchors.connectedElements.getFirstMainpartId()) && !IsDstvTemplate())
                    anchorsToBeKept.Add(anchors);
                  else
                    BomAnchorsSite.Add(anchors);
                }
              }
              else
              {
                if (!string.IsNullOrEmpty(anchors.connectedElements.getFirstMainpartId()) && !IsDstvTemplate())
                  anchorsToBeKept.Add(anchors);
                else
                  BomAnchorsSite.Add(anchors);
              }
            }
          }
          // The list is passed by reference, but regrouping only reads and appends from it.
          regroupAndAssignTempOrphanAnchors(ref anchorsToBeKept);
        }
      }
    }

    /// <summary>
    /// Reads shop bolt patterns directly under parts; these are not bound to any main part here.
    /// Explosion follows the same rule as site bolts: exploded bolts visible, or DSTV with mapping
    /// bolts. Example: an explodable set with 4 components outside DSTV, with exploded bolts
    /// visible, adds 4 items.
    /// </summary>
    static void AppendOrphanBolts(XmlDocument xmlDoc)
    {
      if (!IsItemPresent(eSteelObjects.kBoltPattern))
        return;

      // orphan nodes
      XmlNodeList orphanBoltsPatterns = xmlDoc.SelectNodes("//modelExtract/parts/boltPattern");
      foreach (XmlNode item in orphanBoltsPatterns)
      {
        BomBoltItem bolts = new BomBoltItem(item, 1);
        if (!bolts.usedForList())
          continue;

        if (ExplodedBoltsPresent() || (IsDstvTemplate() && MappingBoltsPresent()))
        {
          if (bolts.isExplodable())
          {
            BomBoltItem[] allBolts = bolts.getAllFromBoltSet();
            int nrItems = getNumberOfNeccessaryBoltComponents(bolts, allBolts.Length);
            for (int i = 0; i < nrItems; i++)
              BomBolts.Add(allBolts[i]);
          }
          else
          {
            BomBolts.Add(bolts);
          }
        }
        else
        {
          BomBolts.Add(bolts);
        }
      }
    }

    /// <summary>
    /// Reads shop anchor patterns directly under parts. They are exploded only when exploded
    /// anchors are visible, limited by getNumberOfNeccessaryAnchorComponents.
    /// </summary>
    static void AppendOrphanAnchors(XmlDocument xmlDoc)
    {
      if (!IsItemPresent(eSteelObjects.kAnchorPattern))
        return;

      // orphan nodes
      XmlNodeList orphanAnchorsPatterns = xmlDoc.SelectNodes("//modelExtract/parts/anchorPattern");
      foreach (XmlNode item in orphanAnchorsPatterns)
      {
        BomAnchorItem anchors = new BomAnchorItem(item, 1);
        if (!anchors.usedForList())
          continue;

        if (ExplodedAnchorsPresent())
        {
          if (anchors.isExplodable())
          {
            BomAnchorItem[] allAnchors = anchors.getAllFromAnchorSet();
            int nrItems = getNumberOfNeccessaryAnchorComponents(anchors, allAnchors.Length);
            for (int i = 0; i < nrItems; i++)
              BomAnchors.Add(allAnchors[i]);
          }
          else
          {
            BomAnchors.Add(anchors);
          }
        }
        else
        {
          BomAnchors.Add(anchors);
        }
      }
    }

    /// <summary>
    /// Connector patterns directly under parts are added one item per node, with no explosion and
    /// no main part binding.
    /// </summary>
    static void AppendOrphanConnectors(XmlDocument xmlDoc)
    {
      if (!IsItemPresent(eSteelObjects.kConnectorPattern))
        return;

      // orphan nodes
      XmlNodeList orphanConnectorMats = xmlDoc.SelectNodes("//modelExtract/parts/connectorPattern");
      foreach (XmlNode item in orphanConnectorMats)
      {
        BomConnectorPatternItem pattern = new BomConnectorPatternItem(item, 1);
        if (!pattern.usedForList())
          continue;

        BomConnectors.Add(pattern);
      }
    }

    /// <summary>
    /// clone the Bolt items for additional main parts or remove ties which are on the site
    /// </summary>
    /// <param name="tmpBolts">list with the tmp bolts that belong to tie nodes or external nodes</param>
    static void regroupAndAssignTempOrphanBolts(List<BomBoltItem> tmpBolts)
    {
      // An empty list leaves MainParts and BomBoltsSite untouched.
      if (tmpBolts.Count == 0)
        return;

      // Holds the positions in tmpBolts that matched some main part; the positions left unmatched
      // are appended to BomBoltsSite at the end.
      ArrayList processedIndices = new ArrayList();

      // MainParts.Count is re-read on every pass, so main parts split off further down are
      // themselves visited later in this loop.
      for (int i = 0; i < MainParts.Count; i++)
      {
        BomMainPart mp = MainParts[i];
        List<BomBoltItem> boltsFromOneMainPart = new List<BomBoltItem>();

        foreach (BomBoltItem item in tmpBolts)
        {
          // A bolt belongs to this main part when its first connected main part id appears among
          // the main part's equal-part ids, so one main part can collect bolts from several
          // identical elements.
          if (mp.m_strEqualPartIDs.Contains(item.connectedElements.getFirstMainpartId()))
          {
            boltsFromOneMainPart.Add(item);
            // IndexOf finds the first position holding this same item reference. A bolt matched by
            // more than one main part is recorded once per match.
            processedIndices.Add(tmpBolts.IndexOf(item));
          }
        }

        if (boltsFromOneMainPart.Count == 0)
          continue;
        else
        {
          // the first element is produced in any case
          boltsFromOneMainPart[0].MainPartId = mp.BasePart;
          boltsFromOneMainPart[0].MainPartNum = mp.Num;
          BomBoltsSite.Add(boltsFromOneMainPart[0]);

          // The first collected bolt is bound to this main part whatever happens next. nrClones
          // then counts how many groups match the first element's group.
          int nrClones = 1;
          List<BomBoltItem> firstGroupOfBoltsFromMainPart = new List<BomBoltItem>();
          ArrayList mainParts = new ArrayList();

          // Count the boltsCnt but these which have the same number of bolts
          mainParts.Add(boltsFromOneMainPart[0].connectedElements.getFirstMainpartId());
          // firstGroupOfBoltsFromMainPart receives every collected bolt connected to the same
          // element as the first one, and cntBolts is its size; for example, 3 bolts connected to
          // element "E1" give 3.
          int cntBolts = getNumberOfBoltsFromTheSameElement(boltsFromOneMainPart[0].connectedElements.getFirstMainpartId(), boltsFromOneMainPart, ref firstGroupOfBoltsFromMainPart);
          nrClones = nrClones * cntBolts;

          // start the counting from the second element
          for (int j = 1; j < boltsFromOneMainPart.Count; j++)
          {
            // the first element is already considered - don't add a second element for the counting

            if (
                boltsFromOneMainPart[0].connectedElements.getFirstMainpartId() ==
                boltsFromOneMainPart[j].connectedElements.getFirstMainpartId()
               )
            {
              // this part will produce the boltsCnt without cloning
              boltsFromOneMainPart[j].MainPartId = mp.BasePart;
              boltsFromOneMainPart[j].MainPartNum = mp.Num;
              BomBoltsSite.Add(boltsFromOneMainPart[j]);
              continue;
            }

            List<BomBoltItem> boltsToProcess = new List<BomBoltItem>();
            int cntBoltsSameMp = getNumberOfBoltsFromTheSameElement(boltsFromOneMainPart[j].connectedElements.getFirstMainpartId(), boltsFromOneMainPart, ref boltsToProcess);

            // A group from another element counts as a clone only when it has the same size and
            // every bolt of the first group finds an equal bolt with the same Quantity in it.
            // Example: the first group has 3 bolts from E1, and E2 has 3 matching bolts, so
            // nrClones rises and E2 joins mainParts.
            if (cntBolts == cntBoltsSameMp && compareBoltGroups(firstGroupOfBoltsFromMainPart, boltsToProcess))
            {
              nrClones++;
              if (!mainParts.Contains(boltsFromOneMainPart[j].connectedElements.getFirstMainpartId()))
                mainParts.Add(boltsFromOneMainPart[j].connectedElements.getFirstMainpartId());
            }
          }

          // count up the quantity from the matched mainparts
          long fullQuantity = 0;
          // Sums the equal-part quantities stored for each matched element; these are kept as
          // strings or objects, so int.Parse reads them. Example: E1 with 2 and E2 with 1 give 3.
          for (int j = 0; j < mainParts.Count; j++)
          {
            int index = mp.m_strEqualPartIDs.IndexOf(mainParts[j]);
            if (index > -1)
              fullQuantity += int.Parse(mp.m_strEqualPartQuantities[index].ToString());
          }
          // no of boltGroups that will be produced through the clones
          long nrGroups = nrClones / cntBolts;
          // The group count used from here on is the summed quantity of the matched elements.
          nrGroups = fullQuantity;
          // When fewer groups are matched than the main part's Quantity, the surplus goes to a new
          // main part. Example: Quantity 5 with 3 matched groups gives newQt 2, so this main part
          // keeps 3 and a copy gets 2.
          if (nrGroups < mp.Quantity)
          {
            // build a new main part
            long newQt = mp.Quantity - nrGroups;
            // The copy is made before this main part's equal-part lists are cleared; the loop
            // further down reads the matched ids back from the copy's lists.
            BomMainPart newMp = new BomMainPart(mp);
            MainParts.Add(newMp);

            // These lists are emptied here and refilled below with only the matched ids, each with
            // its quantity taken from newMp.
            mp.m_strEqualPartIDs.Clear();
            mp.m_strEqualPartQuantities.Clear();

            // update the weights
            // the first main part and the singleparts will be normalized
            mp.TotalPaint = mp.TotalPaint * (mp.Quantity - newQt) / mp.Quantity;
            // Totals are scaled while mp.Quantity still holds the old value, which is why the
            // quantities are updated only afterwards. Example: TotalWeight 500, Quantity 5 and
            // newQt 2 give 500 * 3 / 5 = 300 here and 500 * 2 / 5 = 200 on newMp.
            mp.TotalWeight = mp.TotalWeight * (mp.Quantity - newQt) / mp.Quantity;
            mp.TotalExactWeight = mp.TotalExactWeight * (mp.Quantity - newQt) / mp.Quantity;
            mp.TotalAmount = mp.TotalAmount * (mp.Quantity - newQt) / mp.Quantity;

            newMp.TotalPaint = newMp.TotalPaint * newQt / mp.Quantity;
            newMp.TotalWeight = newMp.TotalWeight * newQt / mp.Quantity;
            newMp.TotalExactWeight = newMp.TotalExactWeight * newQt / mp.Quantity;
            newMp.TotalAmount = newMp.TotalAmount * newQt / mp.Quantity;

            // The quantities change only after both main parts have been scaled, since every
            // scaling line above divides by the old mp.Quantity.
            mp.Quantity = mp.Quantity - newQt;
            mp.XQuantity = mp.XQuantity - newQt;
            newMp.Quantity = newQt;
            newMp.XQuantity = newQt;
            // The copy gets "#Split" names, so "MP7" becomes "MP7#Split" plus the counter, and
            // "MP7#Split1" becomes "MP7#Split2". getMainPartWithId and findItemByIds strip this
            // suffix when comparing ids.
            newMp.Id = getNewNameForSplitting(newMp.Id);
            newMp.BasePart = getNewNameForSplitting(newMp.BasePart);

            // create the new parts
            splitItemsFromMainPart(mp.Quantity, newQt, mp.BasePart, mp.Num, newMp.BasePart, true, newMp);

            // Matched ids move from the copy back to this main part; the copy keeps the unmatched
            // ones, so each id ends up listed on exactly one of the two.
            for (int j = 0; j < mainParts.Count; j++)
            {
              int index = newMp.m_strEqualPartIDs.IndexOf(mainParts[j]);
              if (index > -1)
              {
                mp.m_strEqualPartIDs.Add(mainParts[j]);
                mp.m_strEqualPartQuantities.Add(newMp.m_strEqualPartQuantities[index]);
                newMp.m_strEqualPartIDs.RemoveAt(index);
                newMp.m_strEqualPartQuantities.RemoveAt(index);
              }
            }
          }
          else
          {
            // With no split needed, the first group's bolts record the matched group count as
            // their main part quantity.
            foreach (BomBoltItem bolts in firstGroupOfBoltsFromMainPart)
            {
              bolts.m_mainPartQuantity = nrGroups;
            }
          }
        }
      }

      // Bolts no main part claimed are still listed, keeping the orphan binding they were given
      // earlier.
      for (int i = 0; i < tmpBolts.Count; i++)
      {
        if (!processedIndices.Contains(i))
          BomBoltsSite.Add(tmpBolts[i]);
      }
    }

    /// <summary>
    /// clone the Bolts items for additional main parts or remove anchors which are on the site
    /// </summary>
    /// <param name="tmpAnchor">list with the tmp anchors that belong to tie nodes or external nodes</param>
    static void regroupAndAssignTempOrphanAnchors(ref List<BomAnchorItem> tmpAnchor)
    {
      // This runs the same algorithm as regroupAndAssignTempOrphanBolts on site anchors, passing
      // false to splitItemsFromMainPart. See the bolt version for the matching, quantity and split
      // examples.
      if (tmpAnchor.Count == 0)
        return;

      ArrayList processedIndices = new ArrayList();

      for (int i = 0; i < MainParts.Count; i++)
      {
        BomMainPart mp = MainParts[i];
        List<BomAnchorItem> anchorsFromOneMainPart = new List<BomAnchorItem>();

        foreach (BomAnchorItem item in tmpAnchor)
        {
          if (mp.m_strEqualPartIDs.Contains(item.connectedElements.getFirstMainpartId()))
          {
            anchorsFromOneMainPart.Add(item);
            processedIndices.Add(tmpAnchor.IndexOf(item));
          }
        }

        if (anchorsFromOneMainPart.Count == 0)
          continue;
        else
        {
          // the first element is produced in any case
          anchorsFromOneMainPart[0].MainPartId = mp.BasePart;
          anchorsFromOneMainPart[0].MainPartNum = mp.Num;
          BomAnchorsSite.Add(anchorsFromOneMainPart[0]);

          int nrClones = 1;
          List<BomAnchorItem> firstGroupOfAnchorsFromMainPart = new List<BomAnchorItem>();
          ArrayList mainParts = new ArrayList();

          // Count the boltsCnt but these which have the same number of bolts
          mainParts.Add(anchorsFromOneMainPart[0].connectedElements.getFirstMainpartId());
          // The first anchor's element defines the reference group, whose size all other groups
          // must equal before they can count as clones.
          int cntAnchors = getNumberOfAnchorsFromTheSameElement(anchorsFromOneMainPart[0].connectedElements.getFirstMainpartId(), anchorsFromOneMainPart, ref firstGroupOfAnchorsFromMainPart);
          nrClones = nrClones * cntAnchors;

          // start the counting from the second element
          for (int j = 1; j < anchorsFromOneMainPart.Count; j++)
          {
            // the first element is already considered - don't add a second element for the counting

            if (
                anchorsFromOneMainPart[0].connectedElements.getFirstMainpartId() ==
                anchorsFromOneMainPart[j].connectedElements.getFirstMainpartId()
               )
            {
              // this part will produce the boltsCnt without cloning
              anchorsFromOneMainPart[j].MainPartId = mp.BasePart;
              anchorsFromOneMainPart[j].MainPartNum = mp.Num;
              BomAnchorsSite.Add(anchorsFromOneMainPart[j]);
              continue;
            }

            List<BomAnchorItem> boltsToProcess = new List<BomAnchorItem>();
            int cntBoltsSameMp = getNumberOfAnchorsFromTheSameElement(anchorsFromOneMainPart[j].connectedElements.getFirstMainpartId(), anchorsFromOneMainPart, ref boltsToProcess);

            if (cntAnchors == cntBoltsSameMp && compareAnchorGroups(firstGroupOfAnchorsFromMainPart, boltsToProcess))
            {
              nrClones++;
              if (!mainParts.Contains(anchorsFromOneMainPart[j].connectedElements.getFirstMainpartId()))
                mainParts.Add(anchorsFromOneMainPart[j].connectedElements.getFirstMainpartId());
            }
          }

          // count up the quantity from the matched mainparts
          long fullQuantity = 0;
          for (int j = 0; j < mainParts.Count; j++)
          {
            int index = mp.m_strEqualPartIDs.IndexOf(mainParts[j]);
            if (index > -1)
              fullQuantity += int.Parse(mp.m_strEqualPartQuantities[index].ToString());
          }
          // no of boltGroups that will be produced through the clones
          long nrGroups = nrClones / cntAnchors;
          nrGroups = fullQuantity;
          // As with bolts, if Quantity is 4 and the matched elements sum to 4, no split happens
          // and the first group records 4.
          if (nrGroups < mp.Quantity)
          {
            // build a new main part
            long newQt = mp.Quantity - nrGroups;
            BomMainPart newMp = new BomMainPart(mp);
            MainParts.Add(newMp);

            mp.m_strEqualPartIDs.Clear();
            mp.m_strEqualPartQuantities.Clear();

            // update the weights
            // the first main part and the singleparts will be normalized
            mp.TotalPaint = mp.TotalPaint * (mp.Quantity - newQt) / mp.Quantity;
            mp.TotalWeight = mp.TotalWeight * (mp.Quantity - newQt) / mp.Quantity;
            mp.TotalExactWeight = mp.TotalExactWeight * (mp.Quantity - newQt) / mp.Quantity;
            mp.TotalAmount = mp.TotalAmount * (mp.Quantity - newQt) / mp.Quantity;

            newMp.TotalPaint = newMp.TotalPaint * newQt / mp.Quantity;
            newMp.TotalWeight = newMp.TotalWeight * newQt / mp.Quantity;
            newMp.TotalExactWeight = newMp.TotalExactWeight * newQt / mp.Quantity;
            newMp.TotalAmount = newMp.TotalAmount * newQt / mp.Quantity;

            mp.Quantity = mp.Quantity - newQt;
            mp.XQuantity = mp.XQuantity - newQt;
            newMp.Quantity = newQt;
            newMp.XQuantity = newQt;
            newMp.Id = getNewNameForSplitting(newMp.Id);
            newMp.BasePart = getNewNameForSplitting(newMp.BasePart);

            // create the new parts
            splitItemsFromMainPart(mp.Quantity, newQt, mp.BasePart, mp.Num, newMp.BasePart, false, newMp);

            for (int j = 0; j < mainParts.Count; j++)
            {
              int index = newMp.m_strEqualPartIDs.IndexOf(mainParts[j]);
              if (index > -1)
              {
                mp.m_strEqualPartIDs.Add(mainParts[j]);
                mp.m_strEqualPartQuantities.Add(newMp.m_strEqualPartQuantities[index]);
                newMp.m_strEqualPartIDs.RemoveAt(index);
                newMp.m_strEqualPartQuantities.RemoveAt(index);
              }
            }
          }
          else
          {
            for (int j = 0; j < firstGroupOfAnchorsFromMainPart.Count; j++)
            {
              firstGroupOfAnchorsFromMainPart[j].m_mainPartQuantity = nrGroups;
            }
          }
        }
      }

      for (int i = 0; i < tmpAnchor.Count; i++)
      {
        if (!processedIndices.Contains(i))
          BomAnchorsSite.Add(tmpAnchor[i]);
      }
    }

    /// <summary>
    /// Appends matching bolts to the list passed in and returns that list's Count, so the count
    /// includes anything the list already held; callers pass a new list each time.
    /// </summary>
    static int getNumberOfBoltsFromTheSameElement(string firstConnMainpartId, List<BomBoltItem> bolts, ref List<BomBoltItem> boltsFromSameElement)
    {
      foreach (BomBoltItem item in bolts)
      {
        if (firstConnMainpartId == item.connectedElements.getFirstMainpartId())
          boltsFromSameElement.Add(item);
      }

      return boltsFromSameElement.Count;
    }

    static int getNumberOfAnchorsFromTheSameElement(string firstConnMainpartId, List<BomAnchorItem> anchors, ref List<BomAnchorItem> anchorsFromSameElement)
    {
      foreach (BomAnchorItem item in anchors)
      {
        if (firstConnMainpartId == item.connectedElements.getFirstMainpartId())
          anchorsFromSameElement.Add(item);
      }

      return anchorsFromSameElement.Count;
    }

    /// <summary>
    /// Returns true when every bolt of the first group finds a distinct equal bolt with the same
    /// Quantity in the second group. Matched entries of boltGr2 are set to null so that none is
    /// used twice, which alters the caller's list. Example: [A, A] against [A, B] fails, because
    /// the second A finds no unused match. Sizes are not compared here; callers check them
    /// beforehand.
    /// </summary>
    static bool compareBoltGroups(List<BomBoltItem> boltGr1, List<BomBoltItem> boltGr2)
    {
      bool res = true;

      foreach (BomBoltItem bolt in boltGr1)
      {
        bool cnt = false;
        for (int i = 0; i < boltGr2.Count; i++)
        {
          if (boltGr2[i] != null && bolt.isEqualTo(boltGr2[i]) && bolt.Quantity == boltGr2[i].Quantity)
          {
            boltGr2[i] = null;
            cnt = true;
            break;
          }
        }
        if (!cnt)
        {
          res = false;
          break;
        }
      }

      return res;
    }

    /// <summary>
    /// Anchors are iterated as BomBoltItem, their base type, and matching works exactly as in
    /// compareBoltGroups, including nulling the used entries of anchorGr2.
    /// </summary>
    static bool compareAnchorGroups(List<BomAnchorItem> anchorGr1, List<BomAnchorItem> anchorGr2)
    {
      bool res = true;

      foreach (BomBoltItem bolt in anchorGr1)
      {
        bool cnt = false;
        for (int i = 0; i < anchorGr2.Count; i++)
        {
          if (anchorGr2[i] != null && bolt.isEqualTo(anchorGr2[i]) && bolt.Quantity == anchorGr2[i].Quantity)
          {
            anchorGr2[i] = null;
            cnt = true;
            break;
          }
        }
        if (!cnt)
        {
          res = false;
          break;
        }
      }

      return res;
    }

    /// <summary>
    /// Produces the name for a split copy. A name without "#Split" after its first character gets
    /// "#Split" plus the next value of the shared counter. A name that already has one gets its
    /// number raised by 1.
    /// </summary>
    static string getNewNameForSplitting(string strInit)
    {
      string newName = "";
      int indx = strInit.IndexOf("#Split");

      // IndexOf gives -1 when the marker is absent, and 0 when the name begins with it; both cases
      // append a new suffix. Example: with counter 0, "MP7" becomes "MP7#Split1".
      if (indx < 1)
        newName = strInit + "#Split" + ++counter;
      else
      {
        int currentSplitNumber = 1;
        // If the text after "#Split" is not a number, TryParse leaves 0 and the result ends in
        // "#Split1"; "MP7#Split3" becomes "MP7#Split4".
        int.TryParse(strInit.Substring(indx + "#Split".Length), out currentSplitNumber);
        currentSplitNumber++;
        newName = strInit.Substring(0, indx) + "#Split" + currentSplitNumber;
      }

      return newName;
    }
    /// <summary>
    /// Clones every item bound to the split main part, meaning its MainPartId equals BasePart and
    /// its MainPartNum equals Num, and binds the clone to the new part. The original keeps
    /// remainingQuantity; the clone gets newQuantity, newBasePartName and newMp but the same Num.
    /// Clones are gathered in side lists and appended afterwards, because adding to a List inside
    /// foreach over it would throw. Example: a plate of "A" with 3 and 2 stays at 3, and its copy
    /// bound to "A#Split1" gets 2.
    /// </summary>
    static void splitItemsFromMainPart(long remainingQuantity, long newQuantity, string BasePart, String Num, string newBasePartName, bool splittingBolts, BomMainPart newMp)
    {
      // Beams
      List<BomBeamItem> addBeams = new List<BomBeamItem>();
      foreach (BomBeamItem item in BomBeams)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomBeamItem clone = new BomBeamItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addBeams.Add(clone);
        }
      }
      BomBeams.AddRange(addBeams);

      // BentBeams
      List<BomBentBeamItem> addBentBeams = new List<BomBentBeamItem>();
      foreach (BomBentBeamItem item in BomBentBeams)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomBentBeamItem clone = new BomBentBeamItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addBentBeams.Add(clone);
        }
      }
      BomBentBeams.AddRange(addBentBeams);

      // CompoundBeams
      List<BomCompoundBeamItem> addCompoundBeams = new List<BomCompoundBeamItem>();
      foreach (BomCompoundBeamItem item in BomCompoundBeams)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomCompoundBeamItem clone = new BomCompoundBeamItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addCompoundBeams.Add(clone);
        }
      }
      BomCompoundBeams.AddRange(addCompoundBeams);

      // Plates
      List<BomPlateItem> addPlates = new List<BomPlateItem>();
      foreach (BomPlateItem item in BomPlates)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomPlateItem clone = new BomPlateItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addPlates.Add(clone);
        }
      }
      BomPlates.AddRange(addPlates);

      // Gratings
      List<BomGratingItem> addGratings = new List<BomGratingItem>();
      foreach (BomGratingItem item in BomGratings)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomGratingItem clone = new BomGratingItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addGratings.Add(clone);
        }
      }
      BomGratings.AddRange(addGratings);

      // Articles
      List<BomArticleItem> addArticles = new List<BomArticleItem>();
      foreach (BomArticleItem item in BomArticles)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomArticleItem clone = new BomArticleItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addArticles.Add(clone);
        }
      }
      BomArticles.AddRange(addArticles);

      // ConcreteBeam
      List<BomConcreteBeamItem> addConcreteBeams = new List<BomConcreteBeamItem>();
      foreach (BomConcreteBeamItem item in BomConcreteBeams)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomConcreteBeamItem clone = new BomConcreteBeamItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addConcreteBeams.Add(clone);
        }
      }
      BomConcreteBeams.AddRange(addConcreteBeams);

      // ConcreteBeamBent
      List<BomConcreteBeamBentItem> addConcreteBeamsBent = new List<BomConcreteBeamBentItem>();
      foreach (BomConcreteBeamBentItem item in BomConcreteBeamsBent)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomConcreteBeamBentItem clone = new BomConcreteBeamBentItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addConcreteBeamsBent.Add(clone);
        }
      }
      BomConcreteBeamsBent.AddRange(addConcreteBeamsBent);

      // TimberBeam
      List<BomTimberBeamItem> addTimberBeams = new List<BomTimberBeamItem>();
      foreach (BomTimberBeamItem item in BomTimberBeams)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomTimberBeamItem clone = new BomTimberBeamItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addTimberBeams.Add(clone);
        }
      }
      BomTimberBeams.AddRange(addTimberBeams);

      // Walls
      List<BomWallItem> addWalls = new List<BomWallItem>();
      foreach (BomWallItem item in BomWalls)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomWallItem clone = new BomWallItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addWalls.Add(clone);
        }
      }
      BomWalls.AddRange(addWalls);

      // Slabs
      List<BomSlabItem> addSlabs = new List<BomSlabItem>();
      foreach (BomSlabItem item in BomSlabs)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomSlabItem clone = new BomSlabItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addSlabs.Add(clone);
        }
      }
      BomSlabs.AddRange(addSlabs);

      // IsolatedFootings
      List<BomFootingIsolatedItem> addIsolatedFootings = new List<BomFootingIsolatedItem>();
      foreach (BomFootingIsolatedItem item in BomFootingsIsolated)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomFootingIsolatedItem clone = new BomFootingIsolatedItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addIsolatedFootings.Add(clone);
        }
      }
      BomFootingsIsolated.AddRange(addIsolatedFootings);

      // Connectors
      List<BomConnectorPatternItem> addConnectors = new List<BomConnectorPatternItem>();
      foreach (BomConnectorPatternItem con in BomConnectors)
      {
        if (con.MainPartId == BasePart && con.MainPartNum == Num)
        {
          BomConnectorPatternItem clone = new BomConnectorPatternItem(con);
          con.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addConnectors.Add(clone);
        }
      }
      BomConnectors.AddRange(addConnectors);

      // Bolts
      List<BomBoltItem> addBolts = new List<BomBoltItem>();
      foreach (BomBoltItem item in BomBolts)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomBoltItem clone = new BomBoltItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addBolts.Add(clone);
        }
      }
      BomBolts.AddRange(addBolts);

      // BoltSites
      List<BomBoltItem> addBoltsSite = new List<BomBoltItem>();
      // Site bolts bound to the split part always receive the remaining quantity; the
      // splittingBolts argument decides whether a copy is added for the new part.
      foreach (BomBoltItem item in BomBoltsSite)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          item.m_mainPartQuantity = remainingQuantity;
          if (!splittingBolts)
          {
            BomBoltItem clone = new BomBoltItem(item);
            item.m_mainPartQuantity = remainingQuantity;
            clone.m_mainPartQuantity = newQuantity;
            clone.MainPartId = newBasePartName;
            clone.MainPartNum = Num;
            clone.MainPart = newMp;
            addBoltsSite.Add(clone);
          }
        }
      }
      BomBoltsSite.AddRange(addBoltsSite);

      // Anchors
      List<BomAnchorItem> addAnchors = new List<BomAnchorItem>();
      foreach (BomAnchorItem item in BomAnchors)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          BomAnchorItem clone = new BomAnchorItem(item);
          item.m_mainPartQuantity = remainingQuantity;
          clone.m_mainPartQuantity = newQuantity;
          clone.MainPartId = newBasePartName;
          clone.MainPartNum = Num;
          clone.MainPart = newMp;
          addAnchors.Add(clone);
        }
      }
      BomAnchors.AddRange(addAnchors);

      // AnchorSites
      List<BomAnchorItem> addAnchorsSite = new List<BomAnchorItem>();
      // Site anchors bound to the split part likewise always receive the remaining quantity, and
      // splittingBolts again decides whether a copy is made.
      foreach (BomAnchorItem item in BomAnchorsSite)
      {
        if (item.MainPartId == BasePart && item.MainPartNum == Num)
        {
          item.m_mainPartQuantity = remainingQuantity;
          if (splittingBolts)
          {
            BomAnchorItem clone = new BomAnchorItem(item);
            item.m_mainPartQuantity = remainingQuantity;
            clone.m_mainPartQuantity = newQuantity;
            clone.MainPartId = newBasePartName;
            clone.MainPartNum = Num;
            clone.MainPart = newMp;
            addAnchorsSite.Add(clone);
          }
        }
      }
      BomAnchorsSite.AddRange(addAnchorsSite);
    }


    #region section_for_attribute_strings
    /// <summary>
    /// Resets the array to length zero and then lists the token names the summary builder knows
    /// about. The FindSummaryName methods add value entries for these names and for a few more that
    /// are not in this list, such as IEf, IWidth, IArea1 and IExternal1 to IExternal4.
    /// </summary>
    static void FillStringArray(ref StringArray astStringArray)
    {
      astStringArray.setLength(0);

      // Fill the generic table with tokens begining with I
      string sToken;
      sToken = "IName";
      astStringArray.sAppend(ref sToken);
      sToken = "IDStV";
      astStringArray.sAppend(ref sToken);
      sToken = "ISawLength";
      astStringArray.sAppend(ref sToken);
      sToken = "ISysLength";
      astStringArray.sAppend(ref sToken);
      sToken = "IAngleX1";
      astStringArray.sAppend(ref sToken);
      sToken = "IAngleX2";
      astStringArray.sAppend(ref sToken);
      sToken = "IAngleY1";
      astStringArray.sAppend(ref sToken);
      sToken = "IAngleY2";
      astStringArray.sAppend(ref sToken);
      sToken = "IThick";
      astStringArray.sAppend(ref sToken);
      sToken = "IB";
      astStringArray.sAppend(ref sToken);
      sToken = "IC";
      astStringArray.sAppend(ref sToken);
      sToken = "ID";
      astStringArray.sAppend(ref sToken);
      sToken = "IE";
      astStringArray.sAppend(ref sToken);
      sToken = "ILength";
      astStringArray.sAppend(ref sToken);
      sToken = "IQuantity";
      astStringArray.sAppend(ref sToken);
      sToken = "IGlobalQuantity";
      astStringArray.sAppend(ref sToken);
      sToken = "INum";
      astStringArray.sAppend(ref sToken);
      sToken = "IPreliminaryNum";
      astStringArray.sAppend(ref sToken);
      sToken = "IPNum";
      astStringArray.sAppend(ref sToken);
      sToken = "IClass";
      astStringArray.sAppend(ref sToken);
      sToken = "IMaterial";
      astStringArray.sAppend(ref sToken);
      sToken = "ICoating";
      astStringArray.sAppend(ref sToken);
      sToken = "IWeight";
      astStringArray.sAppend(ref sToken);
      sToken = "IPaint";
      astStringArray.sAppend(ref sToken);
      sToken = "IGlobalWeight";
      astStringArray.sAppend(ref sToken);
      sToken = "IGlobalPaint";
      astStringArray.sAppend(ref sToken);
      sToken = "IWeightMetre";
      astStringArray.sAppend(ref sToken);
      sToken = "IPaintMetre";
      astStringArray.sAppend(ref sToken);
      sToken = "IHoles";
      astStringArray.sAppend(ref sToken);
      sToken = "IRadius";
      astStringArray.sAppend(ref sToken);
      sToken = "INc";
      astStringArray.sAppend(ref sToken);
      sToken = "ICommodity";
      astStringArray.sAppend(ref sToken);
      sToken = "IDenotation";
      astStringArray.sAppend(ref sToken);
      sToken = "IAnnotation";
      astStringArray.sAppend(ref sToken);
      sToken = "IRole";
      astStringArray.sAppend(ref sToken);
      sToken = "ITotalPrice"; // AEC 2010
      astStringArray.sAppend(ref sToken);

      // Fill the generic table with tokens begining with M
      sToken = "MNum";
      astStringArray.sAppend(ref sToken);
      sToken = "MName";
      astStringArray.sAppend(ref sToken);
      sToken = "SSummary";
      astStringArray.sAppend(ref sToken);
      sToken = "MQuantity";
      astStringArray.sAppend(ref sToken);
      sToken = "MUnitWeight";
      astStringArray.sAppend(ref sToken);
      sToken = "MUnitPaint";
      astStringArray.sAppend(ref sToken);
      sToken = "MTotalWeight";
      astStringArray.sAppend(ref sToken);
      sToken = "MTotalPaint";
      astStringArray.sAppend(ref sToken);
      sToken = "MX";
      astStringArray.sAppend(ref sToken);
      sToken = "MY";
      astStringArray.sAppend(ref sToken);
      sToken = "MZ";
      astStringArray.sAppend(ref sToken);
      sToken = "MUnitAmount";
      astStringArray.sAppend(ref sToken);
      sToken = "MTotalAmount";
      astStringArray.sAppend(ref sToken);
      sToken = "MUnitPrice";  // AEC 2010
      astStringArray.sAppend(ref sToken);

      // Fill the generic table with tokens begining with S
      sToken = "SLength";
      astStringArray.sAppend(ref sToken);
      sToken = "SSawLength";
      astStringArray.sAppend(ref sToken);

      // Fill the generic table with tokens begining with M
      sToken = "MAssembly";
      astStringArray.sAppend(ref sToken);
      sToken = "MAWeight";
      astStringArray.sAppend(ref sToken);
      sToken = "MAPaint";
      astStringArray.sAppend(ref sToken);
      sToken = "MAAmount";
      astStringArray.sAppend(ref sToken);
      sToken = "MAMainAmount";
      astStringArray.sAppend(ref sToken);
      sToken = "MApprovalStatus";
      astStringArray.sAppend(ref sToken);
      sToken = "MApprovalStatusCode";
      astStringArray.sAppend(ref sToken);
      sToken = "MApprovalComment";
      astStringArray.sAppend(ref sToken);
      sToken = "MLoadNumber";
      astStringArray.sAppend(ref sToken);
      sToken = "MCarrier";
      astStringArray.sAppend(ref sToken);
      sToken = "MShippedDate";
      astStringArray.sAppend(ref sToken);
      sToken = "MDeliveryDate";
      astStringArray.sAppend(ref sToken);

      sToken = "MGalvanizingConstructionClass";
      astStringArray.sAppend(ref sToken);
      sToken = "MGalvanizingDetailClass";
      astStringArray.sAppend(ref sToken);
      sToken = "MGalvanizingConfidence";
      astStringArray.sAppend(ref sToken);
    }

    static void FindSummaryNameBeam(ref string strKernel, BomBeamItem beam, ref BomUnits bomUnits)
    {
      // Cosmetic distance defaults are turned off while the lengths are formatted and restored at
      // the end, but only if they were on before.
      bool bOldUseCosmeticDefaults = bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = false;
      string strValue, strU, strQ;

      GenericString aster_summary = new GenericStringClass();

      // the string array...
      StringArray rsArray = new StringArrayClass();
      FillStringArray(ref rsArray);
      aster_summary.setStringsArray(rsArray);

      strU = "IName";
      rsArray.sAppend(ref strU);
      // Fields are passed by reference because the COM method's signature requires ref arguments;
      // the entries are built from the field values at the moment of the call.
      aster_summary.sAddSEntry(ref strU, ref beam.Name);
      strU = "IDStV";
      aster_summary.sAddSEntry(ref strU, ref beam.DStV);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SawLength, bomUnits.TrimLastZeros, false);
      strU = "ISawLength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SysLength, bomUnits.TrimLastZeros, false);
      strU = "ISysLength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(beam.AngleX1, bomUnits.TrimLastZeros, false);
      strU = "IAngleX1";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(beam.AngleX2, bomUnits.TrimLastZeros, false);
      strU = "IAngleX2";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(beam.AngleY1, bomUnits.TrimLastZeros, false);
      strU = "IAngleY1";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfAngle.GetDisplayString(beam.AngleY2, bomUnits.TrimLastZeros, false);
      strU = "IAngleY2";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.Ef, bomUnits.TrimLastZeros, false);
      strU = "IEf";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.Ew, bomUnits.TrimLastZeros, false);
      strU = "IEw";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.Df, bomUnits.TrimLastZeros, false);
      strU = "IDf";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.Dw, bomUnits.TrimLastZeros, false);
      strU = "IDw";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.Length, bomUnits.TrimLastZeros, false);
      strU = "ILength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IQuantity";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "IGlobalQuantity";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INum";
      aster_summary.sAddSEntry(ref strU, ref beam.Num);
      strU = "IPNum";
      aster_summary.sAddSEntry(ref strU, ref beam.NumP);
      strU = "IClass";
      aster_summary.sAddSEntry(ref strU, ref beam.ItemClass);
      strU = "IMaterial";
      aster_summary.sAddSEntry(ref strU, ref beam.MaterialName);
      strU = "ICoating";
      aster_summary.sAddSEntry(ref strU, ref beam.CoatingName);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "IWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "IPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.GlobalWeight, bomUnits.TrimLastZeros, false);
      strU = "IGlobalWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.GlobalPaint, bomUnits.TrimLastZeros, false);
      strU = "IGlobalPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.MetreWeight, bomUnits.TrimLastZeros, false);
      strU = "IWeightMetre";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.MetrePaint, bomUnits.TrimLastZeros, false);
      strU = "IPaintMetre";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IHoles";
      strQ = beam.NumHoles.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      // Straight beams always report a radius of "0", whereas the bent-beam builder fills this
      // entry from BentRadius.
      strU = "IRadius"; // AEC 2010
      strQ = "0";
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INc";
      aster_summary.sAddSEntry(ref strU, ref beam.NCFile);
      strU = "ICommodity";
      aster_summary.sAddSEntry(ref strU, ref beam.Commodity);
      strU = "IDenotation";
      aster_summary.sAddSEntry(ref strU, ref beam.Denotation);
      strU = "IAnnotation";
      aster_summary.sAddSEntry(ref strU, ref beam.Annotation);
      strU = "IRole";
      aster_summary.sAddSEntry(ref strU, ref beam.RoleName);
      // IExternal1 to IExternal4 take External[0] to External[3], so External must hold at least
      // four entries or this loop throws.
      for (int i = 1; i <= 4; i++)
      {
        strU = "IExternal" + i.ToString();
        aster_summary.sAddSEntry(ref strU, ref beam.External[i - 1]);
      }

      // Fill the generic table with tokens begining with M
      strU = "MNum";
      // The item is not a main part, so MNum, the coordinates and the assembly and shipping fields
      // are empty and MQuantity is "1". MUnitAmount and MTotalAmount both carry the item's own
      // Quantity.
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MName";
      aster_summary.sAddSEntry(ref strU, ref m_strBeamSumName);
      strU = "SSummary";
      aster_summary.sAddSEntry(ref strU, ref m_strBeamSumName);
      strU = "MQuantity";
      strQ = "1";
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "MUnitWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "MUnitPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MTotalWeight";
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.TotalWeight, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MTotalPaint";
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.TotalPaint, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MX";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MY";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MZ";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MUnitAmount";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "MTotalAmount";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "SLength";
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SysLength, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "SSawLength";
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SawLength, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = "";
      strU = "MAssembly";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAMainAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = "";
      strU = "MApprovalStatus";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalStatusCode";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalComment";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MLoadNumber";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MCarrier";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MShippedDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MDeliveryDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      strU = "MGalvanizingConstructionClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingDetailClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingConfidence";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      // The kernel travels in wrpOut, and the text create leaves there becomes Summary; the kernel
      // argument itself is only read.
      StringWrap wrpOut = new StringWrapClass();
      wrpOut.text = strKernel;
      aster_summary.create(wrpOut);
      beam.Summary = wrpOut.text;
      // Restoring only when the flag was on returns the unit to its prior state in both cases,
      // because a flag that was off was never changed.
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = true;
    }

    /// <summary>
    /// Differs from the straight-beam builder in its entries: there is no saw length, no cut
    /// angles, no Ef, Ew, Df or Dw and no SSawLength, and IRadius is formatted from BentRadius.
    /// Bent concrete beams pass through here as well.
    /// </summary>
    static void FindSummaryNameBentBeam(ref string strKernel, BomBentBeamItem beam, ref BomUnits bomUnits)
    {
      bool bOldUseCosmeticDefaults = bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = false;
      string strValue, strU, strQ;

      GenericString aster_summary = new GenericStringClass();

      // the string array...
      StringArray rsArray = new StringArrayClass();
      FillStringArray(ref rsArray);
      aster_summary.setStringsArray(rsArray);

      strU = "IName";
      rsArray.sAppend(ref strU);
      aster_summary.sAddSEntry(ref strU, ref beam.Name);
      strU = "IDStV";
      aster_summary.sAddSEntry(ref strU, ref beam.DStV);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SysLength, bomUnits.TrimLastZeros, false);
      strU = "ISysLength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.Length, bomUnits.TrimLastZeros, false);
      strU = "ILength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IQuantity";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "IGlobalQuantity";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INum";
      aster_summary.sAddSEntry(ref strU, ref beam.Num);
      strU = "IPNum";
      aster_summary.sAddSEntry(ref strU, ref beam.NumP);
      strU = "IClass";
      aster_summary.sAddSEntry(ref strU, ref beam.ItemClass);
      strU = "IMaterial";
      aster_summary.sAddSEntry(ref strU, ref beam.MaterialName);
      strU = "ICoating";
      aster_summary.sAddSEntry(ref strU, ref beam.CoatingName);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "IWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "IPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.GlobalWeight, bomUnits.TrimLastZeros, false);
      strU = "IGlobalWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.GlobalPaint, bomUnits.TrimLastZeros, false);
      strU = "IGlobalPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.MetreWeight, bomUnits.TrimLastZeros, false);
      strU = "IWeightMetre";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.MetrePaint, bomUnits.TrimLastZeros, false);
      strU = "IPaintMetre";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IHoles";
      strQ = beam.NumHoles.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.BentRadius, bomUnits.TrimLastZeros, false);
      strU = "IRadius"; // AEC 2010
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "INc";
      aster_summary.sAddSEntry(ref strU, ref beam.NCFile);
      strU = "ICommodity";
      aster_summary.sAddSEntry(ref strU, ref beam.Commodity);
      strU = "IDenotation";
      aster_summary.sAddSEntry(ref strU, ref beam.Denotation);
      strU = "IAnnotation";
      aster_summary.sAddSEntry(ref strU, ref beam.Annotation);
      strU = "IRole";
      aster_summary.sAddSEntry(ref strU, ref beam.RoleName);
      for (int i = 1; i <= 4; i++)
      {
        strU = "IExternal" + i.ToString();
        aster_summary.sAddSEntry(ref strU, ref beam.External[i - 1]);
      }

      // Fill the generic table with tokens begining with M
      strU = "MNum";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MName";
      aster_summary.sAddSEntry(ref strU, ref m_strBeamSumName);
      strU = "SSummary";
      aster_summary.sAddSEntry(ref strU, ref m_strBeamSumName);
      strU = "MQuantity";
      strQ = "1";
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "MUnitWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "MUnitPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MTotalWeight";
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(beam.TotalWeight, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MTotalPaint";
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(beam.TotalPaint, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MX";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MY";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MZ";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MUnitAmount";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "MTotalAmount";
      strQ = beam.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "SLength";
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(beam.SysLength, bomUnits.TrimLastZeros, false);
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = "";
      strU = "MAssembly";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAMainAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = "";
      strU = "MApprovalStatus";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalStatusCode";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalComment";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MLoadNumber";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MCarrier";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MShippedDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MDeliveryDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      strU = "MGalvanizingConstructionClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingDetailClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingConfidence";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      StringWrap wrpOut = new StringWrapClass();
      wrpOut.text = strKernel;
      aster_summary.create(wrpOut);
      beam.Summary = wrpOut.text;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = true;
    }

    /// <summary>
    /// Plates add IWidth, IThick, IArea1 and the contour length, which is entered under both
    /// IContour and IContourLength, and IGlobalQuantity comes from GlobalQuantity instead of
    /// Quantity. MName uses the plate kernel. Walls, slabs and isolated footings are summarised
    /// through this same method.
    /// </summary>
    static void FindSummaryNamePlate(ref string strKernel, BomPlateItem plate, ref BomUnits bomUnits)
    {
      bool bOldUseCosmeticDefaults = bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = false;
      string strValue, strU, strQ;

      GenericString aster_summary = new GenericStringClass();

      // the string array...
      StringArray rsArray = new StringArrayClass();
      FillStringArray(ref rsArray);
      aster_summary.setStringsArray(rsArray);

      strU = "IName";
      // Unlike the beam builders, this one does not append IName to the string array a second
      // time.
      aster_summary.sAddSEntry(ref strU, ref plate.Name);
      strU = "IDStV";
      aster_summary.sAddSEntry(ref strU, ref plate.DStV);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(plate.Length, bomUnits.TrimLastZeros, false);
      strU = "ILength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(plate.Width, bomUnits.TrimLastZeros, false);
      strU = "IWidth";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(plate.Thickness, bomUnits.TrimLastZeros, false);
      strU = "IThick";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IQuantity";
      strQ = plate.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "IGlobalQuantity";
      strQ = plate.GlobalQuantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INum";
      aster_summary.sAddSEntry(ref strU, ref plate.Num);
      strU = "IPNum";
      aster_summary.sAddSEntry(ref strU, ref plate.NumP);
      strU = "IClass";
      aster_summary.sAddSEntry(ref strU, ref plate.ItemClass);
      strU = "IMaterial";
      aster_summary.sAddSEntry(ref strU, ref plate.MaterialName);
      strU = "ICoating";
      aster_summary.sAddSEntry(ref strU, ref plate.CoatingName);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(plate.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "IWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(plate.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "IPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(plate.GlobalWeight, bomUnits.TrimLastZeros, false);
      strU = "IGlobalWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(plate.GlobalPaint, bomUnits.TrimLastZeros, false);
      strU = "IGlobalPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(plate.Area1, bomUnits.TrimLastZeros, false);
      strU = "IArea1"; // AEC 2010
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(plate.ContourLength, bomUnits.TrimLastZeros, false);
      strU = "IContour"; // AEC 2010
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IContourLength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IHoles";
      strQ = plate.NumHoles.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INc";
      aster_summary.sAddSEntry(ref strU, ref plate.NCFile);
      strU = "ICommodity";
      aster_summary.sAddSEntry(ref strU, ref plate.Commodity);
      strU = "IDenotation";
      aster_summary.sAddSEntry(ref strU, ref plate.Denotation);
      strU = "IAnnotation";
      aster_summary.sAddSEntry(ref strU, ref plate.Annotation);
      strU = "IRole";
      aster_summary.sAddSEntry(ref strU, ref plate.RoleName);
      for (int i = 1; i <= 4; i++)
      {
        strU = "IExternal" + i.ToString();
        aster_summary.sAddSEntry(ref strU, ref plate.External[i - 1]);
      }

      // Fill the generic table with tokens begining with M
      strU = "MNum";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MName";
      aster_summary.sAddSEntry(ref strU, ref m_strPlateSumName);
      strU = "SSummary";
      aster_summary.sAddSEntry(ref strU, ref m_strBeamSumName);
      strU = "MQuantity";
      strQ = "1";
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(plate.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "MUnitWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(plate.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "MUnitPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(plate.TotalWeight, bomUnits.TrimLastZeros, false);
      strU = "MTotalWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(plate.TotalPaint, bomUnits.TrimLastZeros, false);
      strU = "MTotalPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MX";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MY";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MZ";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MUnitAmount";
      strQ = plate.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "MTotalAmount";
      strQ = plate.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = "";
      strU = "MAAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAMainAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAssembly";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = "";
      strU = "MApprovalStatus";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalStatusCode";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalComment";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MLoadNumber";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MCarrier";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MShippedDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MDeliveryDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      strU = "MGalvanizingConstructionClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingDetailClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingConfidence";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      StringWrap wrpOut = new StringWrapClass();
      wrpOut.text = strKernel;
      aster_summary.create(wrpOut);
      plate.Summary = wrpOut.text;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = true;
    }

    /// <summary>
    /// Mirrors the plate builder entry for entry, but MName receives the grating kernel.
    /// </summary>
    static void FindSummaryNameGrating(ref string strKernel, BomGratingItem grating, ref BomUnits bomUnits)
    {
      bool bOldUseCosmeticDefaults = bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = false;
      string strValue, strU, strQ;

      GenericString aster_summary = new GenericStringClass();

      // the string array...
      StringArray rsArray = new StringArrayClass();
      FillStringArray(ref rsArray);
      aster_summary.setStringsArray(rsArray);

      strU = "IName";
      aster_summary.sAddSEntry(ref strU, ref grating.Name);
      strU = "IDStV";
      aster_summary.sAddSEntry(ref strU, ref grating.DStV);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(grating.Length, bomUnits.TrimLastZeros, false);
      strU = "ILength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(grating.Width, bomUnits.TrimLastZeros, false);
      strU = "IWidth";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(grating.Thickness, bomUnits.TrimLastZeros, false);
      strU = "IThick";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IQuantity";
      strQ = grating.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "IGlobalQuantity";
      strQ = grating.GlobalQuantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INum";
      aster_summary.sAddSEntry(ref strU, ref grating.Num);
      strU = "IPNum";
      aster_summary.sAddSEntry(ref strU, ref grating.NumP);
      strU = "IClass";
      aster_summary.sAddSEntry(ref strU, ref grating.ItemClass);
      strU = "IMaterial";
      aster_summary.sAddSEntry(ref strU, ref grating.MaterialName);
      strU = "ICoating";
      aster_summary.sAddSEntry(ref strU, ref grating.CoatingName);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(grating.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "IWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(grating.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "IPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(grating.GlobalWeight, bomUnits.TrimLastZeros, false);
      strU = "IGlobalWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(grating.GlobalPaint, bomUnits.TrimLastZeros, false);
      strU = "IGlobalPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(grating.Area1, bomUnits.TrimLastZeros, false);
      strU = "IArea1"; // AEC 2010
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfDistance.GetDisplayString(grating.ContourLength, bomUnits.TrimLastZeros, false);
      strU = "IContour"; // AEC 2010
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IContourLength";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "IHoles";
      strQ = grating.NumHoles.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "INc";
      aster_summary.sAddSEntry(ref strU, ref grating.NCFile);
      strU = "ICommodity";
      aster_summary.sAddSEntry(ref strU, ref grating.Commodity);
      strU = "IDenotation";
      aster_summary.sAddSEntry(ref strU, ref grating.Denotation);
      strU = "IAnnotation";
      aster_summary.sAddSEntry(ref strU, ref grating.Annotation);
      strU = "IRole";
      aster_summary.sAddSEntry(ref strU, ref grating.RoleName);
      for (int i = 1; i <= 4; i++)
      {
        strU = "IExternal" + i.ToString();
        aster_summary.sAddSEntry(ref strU, ref grating.External[i - 1]);
      }

      // Fill the generic table with tokens begining with M
      strU = "MNum";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MName";
      aster_summary.sAddSEntry(ref strU, ref m_strGratingSumName);
      strU = "SSummary";
      aster_summary.sAddSEntry(ref strU, ref m_strBeamSumName);
      strU = "MQuantity";
      strQ = "1";
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(grating.UnitWeight, bomUnits.TrimLastZeros, false);
      strU = "MUnitWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(grating.UnitPaint, bomUnits.TrimLastZeros, false);
      strU = "MUnitPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfWeight.GetDisplayString(grating.TotalWeight, bomUnits.TrimLastZeros, false);
      strU = "MTotalWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = bomUnits.UnitsManager.UnitOfArea.GetDisplayString(grating.TotalPaint, bomUnits.TrimLastZeros, false);
      strU = "MTotalPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MX";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MY";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MZ";
      strValue = "";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MUnitAmount";
      strQ = grating.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strU = "MTotalAmount";
      strQ = grating.Quantity.ToString();
      aster_summary.sAddSEntry(ref strU, ref strQ);
      strValue = "";
      strU = "MAAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAMainAmount";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAssembly";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAWeight";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MAPaint";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strValue = "";
      strU = "MApprovalStatus";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalStatusCode";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MApprovalComment";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MLoadNumber";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MCarrier";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MShippedDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MDeliveryDate";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      strU = "MGalvanizingConstructionClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingDetailClass";
      aster_summary.sAddSEntry(ref strU, ref strValue);
      strU = "MGalvanizingConfidence";
      aster_summary.sAddSEntry(ref strU, ref strValue);

      StringWrap wrpOut = new StringWrapClass();
      wrpOut.text = strKernel;
      aster_summary.create(wrpOut);
      grating.Summary = wrpOut.text;
      if (bOldUseCosmeticDefaults)
        bomUnits.UnitsManager.UnitOfDistance.UseCosmeticDefaults = true;
    }
    #endregion


    #region section_for_templates

    // section for templates
    public static void SetTemplateName(string strTemplateName)
    {
      // Only WriteXml copies this name into the header; writeDstv leaves the header's template
      // field unchanged.
      m_strTemplateName = strTemplateName;
    }
    
    /// <summary>
    /// Every visibility check in this class goes through here, so the whole class reads the mask
    /// stored by the last fill.
    /// </summary>
    public static bool IsItemPresent(eSteelObjects obj)
    {
      return BomUtils.IsItemPresent(m_VisibleItemsMask, (int)obj);
    }

    /// <summary>
    /// Mapping bolts take precedence: when they are visible, or when the template is a
    /// point-to-point bolt list, bolts count as not exploded even if kExplodedBolt is in the mask.
    /// </summary>
    public static bool ExplodedBoltsPresent()
    {
      if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kMappingBolt))
        return false;

      if (IsPointToPointBoltListTemplate)
        return false;

      return BomModelExtractRepr.IsItemPresent(eSteelObjects.kExplodedBolt);
    }

    /// <summary>
    /// Anchors have no such override, so this follows the mask alone.
    /// </summary>
    public static bool ExplodedAnchorsPresent()
    {
      return BomModelExtractRepr.IsItemPresent(eSteelObjects.kExplodedAnchor);
    }

    public static bool MappingBoltsPresent()
    {
      return BomModelExtractRepr.IsItemPresent(eSteelObjects.kMappingBolt);
    }

    #endregion

    /// <summary>
    /// Runs the same value pipeline as WriteXml up to calculateValues but skips token and
    /// expression evaluation. It returns the DSTV text through resultDstv instead of writing a
    /// file, and it does not set the template name in the header.
    /// </summary>
    public static BomLogicGroupTop writeDstv(ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate, out string resultDstv)
    {
      Header.TemplateType = (int)m_BomTemplateType;

      // fill the list of logic groups
      BomLogicGroupTop logicGroupHead = BomLogicGroup.createAllStructure(m_BomTemplateType);
      logicGroupHead.setHeader(Header);
      logicGroupHead.calculateValuesForItems();
      logicGroupHead.groupIdenticalChildren();
      logicGroupHead.calculateValues();
      resultDstv = "";
      logicGroupHead.writeDstv(ref resultDstv, null, ref bomUnits, ref _dstvTemplate);

      return logicGroupHead;
    }

    public static bool IsDstvTemplate()
    {
      return (m_BomTemplateType == eTemplateType.kDstv);
    }

    /// <summary>
    /// Limits how many components of an exploded bolt set are used. Outside DSTV with mapping
    /// bolts, or when no table entry is found, all nMaxComponents are used. Otherwise the table's
    /// mapping count is used, raised to at least 1 and capped by nMaxComponents. Example: 3
    /// components with 2 mappings give 2, and with 0 mappings give 1.
    /// </summary>
    public static int getNumberOfNeccessaryBoltComponents(BomBoltItem bolt, int nMaxComponents)
    {
      int res = nMaxComponents;
      if (IsDstvTemplate() && MappingBoltsPresent())
      {
        BoltTableInfo boltT = m_Table.getBoltTableInfo(bolt.BoltTableKey);
        if (boltT != null)
        {
          int mapCnt = boltT.m_Mappings.Count;
          if (mapCnt < 1)
            mapCnt = 1;
          if (mapCnt < res)
            res = mapCnt;
        }
      }
      return res;
    }

    /// <summary>
    /// Anchors use the same rule, looking up the anchor table; note that the gate is the
    /// mapping-bolts flag, as for bolts.
    /// </summary>
    public static int getNumberOfNeccessaryAnchorComponents(BomAnchorItem anchor, int nMaxComponents)
    {
      int res = nMaxComponents;
      if (IsDstvTemplate() && MappingBoltsPresent())
      {
        BoltTableInfo boltT = m_Table.getAnchorTableInfo(anchor.BoltTableKey);
        if (boltT != null)
        {
          int mapCnt = boltT.m_Mappings.Count;
          if (mapCnt < 1)
            mapCnt = 1;
          if (mapCnt < res)
            res = mapCnt;
        }
      }
      return res;
    }

    /// <summary>
    /// Set the connected mainparts.
    /// </summary>
    static void ComputeAllConnectedMPsForSiteBolts()
    {
      // The count is captured before the loop so that the copies appended inside it are not
      // revisited and copied again.
      int count = BomBoltsSite.Count;
      for (int i = 0; i < count; i++)
      {
        BomBoltItem srcItem = BomBoltsSite[i];
        foreach (BomEqualPartBoltItem equalPart in srcItem.equalParts)
        {
          BomBoltItem newItem = new BomBoltItem(srcItem);
          newItem.Id = equalPart.Id;
          newItem.connectedElements = equalPart.connectedElements;
          // Every copy takes the source's quantity divided by the number of equal parts plus one,
          // computed before the source itself is reduced. Example: quantity 6 with 2 equal parts
          // gives 2 for each of the two copies and 2 left on the source.
          newItem.m_mainPartQuantity = srcItem.m_mainPartQuantity / (srcItem.equalParts.Count + 1);
          BomBoltsSite.Add(newItem);
        }

        // The source is reduced only after its copies are made, and its equal parts are cleared so
        // a second call would not copy it again.
        srcItem.m_mainPartQuantity = srcItem.m_mainPartQuantity / (srcItem.equalParts.Count + 1);
        srcItem.equalParts.Clear();
      }
      // Connected main parts are set on every site bolt, including the new copies and any bolts
      // without equal parts.
      foreach (BomBoltItem item in BomBoltsSite)
      {
        item.setConnectedMainparts(true);
      }
    }
    /// <summary>
    /// Does the same for site anchors: one copy per equal part, quantity shared equally, then
    /// connected main parts set on every item.
    /// </summary>
    static void ComputeAllConnectedMPsForSiteAnchors()
    {
      int count = BomAnchorsSite.Count;
      for (int i = 0; i < count; i++)
      {
        BomAnchorItem srcItem = BomAnchorsSite[i];
        foreach (BomEqualPartBoltItem equalPart in srcItem.equalParts)
        {
          BomAnchorItem newItem = new BomAnchorItem(srcItem);
          newItem.Id = equalPart.Id;
          newItem.connectedElements = equalPart.connectedElements;
          newItem.m_mainPartQuantity = srcItem.m_mainPartQuantity / (srcItem.equalParts.Count + 1);
          BomAnchorsSite.Add(newItem);
        }

        srcItem.m_mainPartQuantity = srcItem.m_mainPartQuantity / (srcItem.equalParts.Count + 1);
        srcItem.equalParts.Clear();
      }
      foreach (BomAnchorItem item in BomAnchorsSite)
      {
        item.setConnectedMainparts(true);
      }
    }

    /// <summary>
    /// Considers only beams and plates. Items whose isUnwindable is true go to FoldedElements; the
    /// rest go to the list for their kind. Three new lists are returned on each call, and the other
    /// item kinds are not included.
    /// </summary>
    public static void getUnfoldedElements(out List<BomItem> BeamsUnfolded, out List<BomItem> PlatesUnfolded, out List<BomItem> FoldedElements)
    {
      BeamsUnfolded = new List<BomItem>();
      PlatesUnfolded = new List<BomItem>();
      FoldedElements = new List<BomItem>();
      foreach (BomBeamItem b in BomBeams)
      {
        if (b.isUnwindable)
          FoldedElements.Add(b);
        else
          BeamsUnfolded.Add(b);
      }
      foreach (BomPlateItem p in BomPlates)
      {
        if (p.isUnwindable)
          FoldedElements.Add(p);
        else
          PlatesUnfolded.Add(p);
      }
    }

    /// <summary>
    /// Returns the first main part whose Id, after dropping any "#Split" suffix, equals id, or
    /// whose equal-part ids contain id. Null or empty input returns null. Because of the stripping,
    /// "MP7" matches both "MP7" and "MP7#Split1", whichever comes first in MainParts.
    /// </summary>
    internal static BomMainPart getMainPartWithId(string id)
    {
      if (string.IsNullOrEmpty(id))
        return null;

      BomMainPart resultMP = null;

      foreach (BomMainPart mainPart in MainParts)
      {
        string comparedId = mainPart.Id;
        // The suffix is only stripped when it appears after the first character, the same
        // condition getNewNameForSplitting uses.
        if (comparedId != null && comparedId.IndexOf("#Split") > 0)
          comparedId = comparedId.Substring(0, comparedId.IndexOf("#Split"));
        if (id == comparedId || mainPart.m_strEqualPartIDs.Contains(id))
        {
          resultMP = mainPart;
          break;
        }
      }

      return resultMP;
    }

    /// <summary>
    /// Searches all non-bolt items whose SinglepartId equals SpId and that have a main part. A main
    /// part Id matching MpId, after stripping "#Split", or an equal-part id matching it, returns
    /// that item at once. Otherwise the last candidate seen while some main part matches MpId is
    /// returned, and null if there is none.
    /// </summary>
    internal static BomItem findItemByIds(string SpId, string MpId)
    {
      BomItem resultItem = null;

      foreach (BomItem resultTry in BomModelExtractRepr.getAllObjects())
      {
        if (resultTry.IsBolt || resultTry.SinglepartId != SpId || resultTry.MainPart == null)
          continue;
        string mainpartId = resultTry.MainPart.Id;
        if (mainpartId != null && mainpartId.IndexOf("#Split") > 0)
          mainpartId = mainpartId.Substring(0, mainpartId.IndexOf("#Split"));
        if (MpId == mainpartId || resultTry.MainPart.m_strEqualPartIDs.Contains(MpId))
        {
          resultItem = resultTry;
          break;
        }
        // This fallback does not stop the loop, so a later exact match still wins, and without one
        // the last qualifying candidate is kept.
        if (BomModelExtractRepr.getMainPartWithId(MpId) != null)
        {
          resultItem = resultTry;
        }
      }

      return resultItem;
    }

    /// <summary>
    /// Builds a new list on each call in a fixed order: beams, bent and compound beams, plates,
    /// gratings, the concrete, timber, wall, slab and footing lists, then shop and site bolts and
    /// anchors, articles and connectors. Changing the returned list does not change the static
    /// lists, but the items themselves are shared.
    /// </summary>
    public static List<BomItem> getAllObjects()
    {
      List<BomItem> allItems = new List<BomItem>();

      allItems.AddRange(BomBeams);
      allItems.AddRange(BomBentBeams);
      allItems.AddRange(BomCompoundBeams);
      allItems.AddRange(BomPlates);      
      allItems.AddRange(BomGratings);

      allItems.AddRange(BomConcreteBeams);
      allItems.AddRange(BomConcreteBeamsBent);
      allItems.AddRange(BomTimberBeams);
      allItems.AddRange(BomWalls);
      allItems.AddRange(BomSlabs);
      allItems.AddRange(BomFootingsIsolated);

      allItems.AddRange(BomBolts);
      allItems.AddRange(BomBoltsSite);
      allItems.AddRange(BomAnchors);
      allItems.AddRange(BomAnchorsSite);
      allItems.AddRange(BomArticles);
      allItems.AddRange(BomConnectors);

      return allItems;
    }
  }
}
