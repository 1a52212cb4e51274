/*
 * Builds bill-of-materials report entries for straight and bent beams from an XML part node, and
 * models the set of elements a bolt connects. The beam constructor reads section ids, lengths, end
 * angles, saw-cut values and weight from child elements of "part". It then derives the web and
 * flange saw-cut lengths and picks the saw-cut bitmap names from the end angles and the profile
 * class of the section. WriteXml appends these values after the base item's output and merges a
 * local summary into the caller's. Bolt connection strings are split into id pairs, duplicate
 * pairs are merged by raising a quantity, and findConnectedElements later resolves each pair to a
 * report item.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Modelling;
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomBeamItem : BomItem
    {
        /// <summary>
        /// Used by getProfileTypeClass as the lookup key into the shared beam table, which decides
        /// the bitmap names.
        /// </summary>
        private string SectionKey;

        private string SectionName;

        public double SysLength;

        public double SawLength;

        public double AngleX1;

        public double AngleY1;

        public double AngleX2;

        public double AngleY2;

        public double Radius;

        public double MetreWeight;

        /// <summary>
        /// SawLength is scaled by 0.001, so a length in millimetres becomes metres, e.g. UnitPaint
        /// 3.6 and SawLength 1200 gives 3.6 / 1.2 = 3.0. A zero, negative or near-zero SawLength
        /// returns 0 instead of dividing.
        /// </summary>
        public double MetrePaint
        {
            get
            {
                if (SawLength > 0.00001)
                {
                    return UnitPaint / (SawLength * 0.001);
                }
                return 0;
            }
        }

        /// <summary>
        /// Ef and Ew are the flange and web saw lengths at the start and Df and Dw those at the
        /// end, read only when SawCutInfo is kValid and otherwise left at 0. Bf, Bw, Cf and Cw are
        /// derived from them by CalculateSawCutDimensions.
        /// </summary>
        public double Df;
        public double Dw;
        public double Ef;
        public double Ew;
        public double Bf;
        public double Bw;
        public double Cf;
        public double Cw;

        /// <summary>
        /// Chosen once in the XML constructor from the end angles and profile class, then only
        /// copied and written out.
        /// </summary>
        public string webSawCutBitmapFilename;
        public string flageSawCutBitmapFilename;

        public eBeamSawCut SawCutInfo;
        public bool Unwindable;

        public bool HasValidSawCut
        {
            get { return SawCutInfo == eBeamSawCut.kValid; }
        }

        public string BevelledNote
        {
            // The note text comes from the GUI property table, and it is empty unless the saw cut
            // is valid.
            get
            {
                if (HasValidSawCut)
                {
                    return AstCrtlDb.Instance.readGUI_PRP(27187);
                }
                return "";
            }
        }

        public bool isUnwindable
        {
            get { return Unwindable; }
        }

        // --------------------------------------------------------------------
        public BomBeamItem()
        {
            m_nType = eSteelObjects.kBeam;
            SawCutInfo = eBeamSawCut.kInvalid;
        }

        // --------------------------------------------------------------------
        public BomBeamItem(System.Xml.XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kBeam;
            SawCutInfo = eBeamSawCut.kInvalid;

            //init to empty strings
            SectionKey = "";
            SectionName = "";

            // Each value below is taken from the first matching child of "part" only. A missing
            // element or text that does not parse leaves the field at its default, so lengths and
            // angles fall back to 0.
            System.Xml.XmlNodeList profileList = XmlSrc.SelectNodes("part/section");

            if (profileList.Count > 0)
            {
                System.Xml.XmlAttribute profileKey = BomUtils.FindAttributeByName(profileList.Item(0).Attributes, "key");
                if (profileKey != null)
                {
                    SectionKey = profileKey.Value;
                }

                System.Xml.XmlAttribute profileName = BomUtils.FindAttributeByName(profileList.Item(0).Attributes, "name");
                if (profileName != null)
                {
                    SectionName = profileName.Value;
                }
            }

            profileList = XmlSrc.SelectNodes("part/sysLength");
            if (profileList.Count > 0)
            {
                double sysL;
                if (double.TryParse(profileList.Item(0).InnerText, out sysL))
                {
                    SysLength = sysL;
                }
            }

            profileList = XmlSrc.SelectNodes("part/sawLength");
            if (profileList.Count > 0)
            {
                double sawL;
                if (double.TryParse(profileList.Item(0).InnerText, out sawL))
                {
                    SawLength = sawL;
                }
            }

            profileList = XmlSrc.SelectNodes("part/angleX1");
            if (profileList.Count > 0)
            {
                double angleLX1;
                if (double.TryParse(profileList.Item(0).InnerText, out angleLX1))
                {
                    AngleX1 = angleLX1;
                }
            }

            profileList = XmlSrc.SelectNodes("part/angleY1");
            if (profileList.Count > 0)
            {
                double angleLY1;
                if (double.TryParse(profileList.Item(0).InnerText, out angleLY1))
                {
                    AngleY1 = angleLY1;
                }
            }

            profileList = XmlSrc.SelectNodes("part/angleX2");
            if (profileList.Count > 0)
            {
                double angleLX2;
                if (double.TryParse(profileList.Item(0).InnerText, out angleLX2))
                {
                    AngleX2 = angleLX2;
                }
            }

            profileList = XmlSrc.SelectNodes("part/angleY2");
            if (profileList.Count > 0)
            {
                double angleLY2;
                if (double.TryParse(profileList.Item(0).InnerText, out angleLY2))
                {
                    AngleY2 = angleLY2;
                }
            }

            // Any integer is cast to the enum without a range check. A missing element or
            // unparsable text keeps the kInvalid set above.
            profileList = XmlSrc.SelectNodes("part/SawCutInfo");
            int tInt;
            if (profileList.Count > 0 &&
                int.TryParse(profileList.Item(0).InnerText, out tInt))
            {
                SawCutInfo = (eBeamSawCut)tInt;
            }

            // Without a valid saw cut the four end saw lengths stay 0, so the derived web and
            // flange lengths all equal SawLength.
            if (SawCutInfo == eBeamSawCut.kValid)
            {
                profileList = XmlSrc.SelectNodes("part/SawLengthFlangeAtStart");
                if (profileList.Count > 0)
                {
                    double ef;
                    if (double.TryParse(profileList.Item(0).InnerText, out ef))
                    {
                        Ef = ef;
                    }
                }

                profileList = XmlSrc.SelectNodes("part/SawLengthWebAtStart");
                if (profileList.Count > 0)
                {
                    double ew;
                    if (double.TryParse(profileList.Item(0).InnerText, out ew))
                    {
                        Ew = ew;
                    }
                }

                profileList = XmlSrc.SelectNodes("part/SawLengthFlangeAtEnd");
                if (profileList.Count > 0)
                {
                    double df;
                    if (double.TryParse(profileList.Item(0).InnerText, out df))
                    {
                        Df = df;
                    }
                }

                profileList = XmlSrc.SelectNodes("part/SawLengthWebAtEnd");
                if (profileList.Count > 0)
                {
                    double dw;
                    if (double.TryParse(profileList.Item(0).InnerText, out dw))
                    {
                        Dw = dw;
                    }
                }
            }


            // This call must come after the lengths, angles and end saw lengths are read, because
            // it derives from all of them.
            CalculateSawCutDimensions();

            // Relies on SectionKey having been read above. An empty or unknown key gives an empty
            // class.
            string profileTypeClass = getProfileTypeClass();

            // The flange bitmap uses the X angles with false and the web bitmap uses the Y angles
            // with true.
            flageSawCutBitmapFilename = BomDbAccess.getBeamSawBitmapFileName(false, AngleX1, AngleX2, profileTypeClass);
            webSawCutBitmapFilename = BomDbAccess.getBeamSawBitmapFileName(true, AngleY1, AngleY2, profileTypeClass);

            profileList = XmlSrc.SelectNodes("part/weightPerMeter");
            if (profileList.Count > 0)
            {
                double wpm;
                if (double.TryParse(profileList.Item(0).InnerText, out wpm))
                {
                    MetreWeight = wpm;
                }
            }

            profileList = XmlSrc.SelectNodes("part/isUnwidable");
            // Any text other than exactly "0", including an empty element, counts as unwindable. A
            // missing element counts as not unwindable.
            Unwindable = profileList.Count > 0 && profileList.Item(0).InnerText != "0";
        }

        // --------------------------------------------------------------------
        public BomBeamItem(BomBeamItem src) : base(src)
        {
            // All fields are copied, including the derived lengths and bitmap names, so the copy
            // does no recalculation or table lookup.
            SectionKey = src.SectionKey;
            SectionName = src.SectionName;
            SysLength = src.SysLength;
            SawLength = src.SawLength;
            AngleX1 = src.AngleX1;
            AngleY1 = src.AngleY1;
            AngleX2 = src.AngleX2;
            AngleY2 = src.AngleY2;
            Radius = src.Radius;
            MetreWeight = src.MetreWeight;
            SawCutInfo = src.SawCutInfo;
            Unwindable = src.Unwindable;

            Df = src.Df;
            Ef = src.Ef;
            Dw = src.Dw;
            Ew = src.Ew;
            Bf = src.Bf;
            Bw = src.Bw;
            Cf = src.Cf;
            Cw = src.Cw;

            webSawCutBitmapFilename = src.webSawCutBitmapFilename;
            flageSawCutBitmapFilename = src.flageSawCutBitmapFilename;
        }

        // --------------------------------------------------------------------
        public override void WriteXml(ref System.Xml.XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
        {
            // The base class writes into a fresh summary, which is merged into ParentInfo only
            // after all beam elements are written.
            LogicSummaryInfo info = new LogicSummaryInfo();

            base.WriteXml(ref writer, isStructured, ref info);

            writer.WriteElementString("IWebSawCutBitmapFilename", webSawCutBitmapFilename);
            writer.WriteElementString("IFlangeSawCutBitmapFilename", flageSawCutBitmapFilename);

            writer.WriteElementString("ISysLength", System.Xml.XmlConvert.ToString(SysLength));
            writer.WriteElementString("ISawLength", System.Xml.XmlConvert.ToString(SawLength));
            writer.WriteElementString("IAngleX1", System.Xml.XmlConvert.ToString(AngleX1));
            writer.WriteElementString("IAngleY1", System.Xml.XmlConvert.ToString(AngleY1));
            writer.WriteElementString("IAngleX2", System.Xml.XmlConvert.ToString(AngleX2));
            writer.WriteElementString("IAngleY2", System.Xml.XmlConvert.ToString(AngleY2));
            writer.WriteElementString("IRadius", System.Xml.XmlConvert.ToString(Radius));
            writer.WriteElementString("IWeightMetre", System.Xml.XmlConvert.ToString(MetreWeight));
            // Computed at write time from the current UnitPaint and SawLength rather than stored.
            writer.WriteElementString("IPaintMetre", System.Xml.XmlConvert.ToString(MetrePaint));

            writer.WriteElementString("IBevelledNote", BevelledNote);

            writer.WriteElementString("IEf", System.Xml.XmlConvert.ToString(Ef));
            writer.WriteElementString("IDf", System.Xml.XmlConvert.ToString(Df));
            writer.WriteElementString("IEw", System.Xml.XmlConvert.ToString(Ew));
            writer.WriteElementString("IDw", System.Xml.XmlConvert.ToString(Dw));
            writer.WriteElementString("IBf", System.Xml.XmlConvert.ToString(Bf));
            writer.WriteElementString("ICf", System.Xml.XmlConvert.ToString(Cf));
            writer.WriteElementString("IBw", System.Xml.XmlConvert.ToString(Bw));
            writer.WriteElementString("ICw", System.Xml.XmlConvert.ToString(Cw));

            ParentInfo.AddValuesFrom(info);
        }

        public bool hasHoles()
        {
            return NumHoles > 0;
        }

        /// <summary>
        /// For each end, the end saw length is subtracted from B when that end's angle is above
        /// 0.0001 and from C otherwise. Zero and negative angles take the C branch at the start and
        /// the B branch at the end. Example: SawLength 1000, Ew 20, Dw 30, AngleY1 5, AngleY2 -5
        /// gives Bw = 1000 - 20 - 30 = 950 and Cw = 1000. With both angles positive it gives Bw =
        /// 980 and Cw = 970. Flange lengths follow the same rule with the X angles, Ef and Df.
        /// </summary>
        private void CalculateSawCutDimensions()
        {
            Bw = SawLength;
            Cw = SawLength;
            if (AngleY1 > 0.0001)
            {
                Bw -= Ew;
            }
            else
            {
                Cw -= Ew;
            }
            if (AngleY2 > 0.0001)
            {
                Cw -= Dw;
            }
            else
            {
                Bw -= Dw;
            }

            Bf = SawLength;
            Cf = SawLength;
            if (AngleX1 > 0.0001)
            {
                Bf -= Ef;
            }
            else
            {
                Cf -= Ef;
            }
            if (AngleX2 > 0.0001)
            {
                Cf -= Df;
            }
            else
            {
                Bf -= Df;
            }
        }

        public override double getSysLength()
        {
            return SysLength;
        }

        public string getProfileTypeClass()
        {
            string profileTypeClass = string.Empty;

            // Reads the static table shared across items, so that table must be loaded before
            // beams are built from XML.
            BeamTableInfo itemInfo = BomModelExtractRepr.m_Table.getBeamTableInfo(SectionKey);
            if (itemInfo != null)
            {
                profileTypeClass = itemInfo.profileTypeClass;
            }

            return profileTypeClass;
        }
    }

    internal class BomBentBeamItem : BomBeamItem
    {
        public double BentRadius;

        // --------------------------------------------------------------------
        public BomBentBeamItem( ) : base( )
        {
            m_nType = eSteelObjects.kBentBeam;
        }

        // --------------------------------------------------------------------
        public BomBentBeamItem( System.Xml.XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart ) : base( XmlSrc, mainPartQuantity , _MainPart )
        {
            m_nType = eSteelObjects.kBentBeam;
            System.Xml.XmlNodeList XmlList = XmlSrc.SelectNodes( "part/bentRadius" );
            if( XmlList.Count > 0 )
            {
                double d;
                if( double.TryParse( XmlList.Item( 0 ).InnerText , out d ) )
                {
                    BentRadius = d;
                }
            }
        }

        // --------------------------------------------------------------------
        public BomBentBeamItem( BomBentBeamItem src ) : base( src )
        {
            BentRadius = src.BentRadius;
        }

        // --------------------------------------------------------------------
        public override void WriteXml( ref System.Xml.XmlTextWriter writer , bool isStructured, ref LogicSummaryInfo ParentInfo )
        {
            LogicSummaryInfo info = new LogicSummaryInfo( );
            // The base output comes first, so the bent radius element is written after all
            // straight-beam elements.
            base.WriteXml( ref writer, isStructured, ref info );

            writer.WriteElementString( "IRadius" , System.Xml.XmlConvert.ToString( BentRadius ) );
            ParentInfo.AddValuesFrom( info );
        }
    }

    public class BomBoltConnectedElement
    {
        public string SpId { get; private set; }
        public string MpId { get; private set; }

        public BomItem ConnectedElement { get; private set; }

        public int Quantity { get; private set; }

        /// <summary>
        /// Quantity starts at 1 because each entry stands for at least one occurrence. Duplicates
        /// raise it through incrementQuantity.
        /// </summary>
        public BomBoltConnectedElement()
        {
            MpId = string.Empty;
            SpId = string.Empty;
            Quantity = 1;
        }

        /// <summary>
        /// Expects "SpId,MpId", and any fields past the second are ignored. Empty fields are
        /// dropped before indexing, so "12,34" gives SpId 12 and MpId 34, while ",34" gives SpId 34
        /// and an empty MpId.
        /// </summary>
        public BomBoltConnectedElement(string strInfo)
        {
            var info = strInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            SpId = string.Empty;
            MpId = string.Empty;
            Quantity = 1;
            if (info.Length > 0)
            {
                SpId = info[0];
                if (info.Length > 1)
                {
                    MpId = info[1];
                }
            }
        }

        public bool ConnectedElementWasFound
        {
            get { return ConnectedElement != null; }
        }

        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(SpId); }
        }

        /// <summary>
        /// Both sides must be equally valid. When both have resolved elements, they match on the
        /// main part number and item number of those elements. Otherwise they match on the raw id
        /// strings, which is the only case before findConnectedElement runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj.GetType() != GetType()) return false;

            var objP = (BomBoltConnectedElement)obj;
            if (IsValid != objP.IsValid) return false;
            if (ConnectedElementWasFound && objP.ConnectedElementWasFound)
            {
                return ConnectedElement.MainPartNum == objP.ConnectedElement.MainPartNum && ConnectedElement.Num == objP.ConnectedElement.Num;
            }
            return MpId == objP.MpId && SpId == objP.SpId;
        }

        public override int GetHashCode()
        {
            // Uses only the ids, so it is unaffected by quantity or resolution.
            return SpId.GetHashCode() * MpId.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("({0}, {1}, {2})", SpId, MpId, Quantity);
        }

        public BomBoltConnectedElement Copy()
        {
            // Shallow copy, so the clone refers to the same resolved BomItem.
            return (BomBoltConnectedElement)this.MemberwiseClone();
        }

        internal void findConnectedElement()
        {
            // Entries without SpId are never resolved and keep a null ConnectedElement.
            if (!IsValid) return;

            ConnectedElement = BomModelExtractRepr.findItemByIds(SpId, MpId);
        }

        internal void incrementQuantity()
        {
            Quantity++;
        }
    }

    public class BomBoltConnectedElements
    {
        public List<BomBoltConnectedElement> Elements
        {
            get { return connectedElements; }
        }

        public string ConnectedElementsIds { get; private set; }

        /// <summary>
        /// The string is split on ';' into entries. Invalid entries are discarded, and a repeated
        /// entry raises the quantity of the first one found through Equals, which compares ids here
        /// since nothing is resolved yet. Example: "1,10;1,10;2,10" gives two entries, the first
        /// with quantity 2.
        /// </summary>
        public BomBoltConnectedElements(string connectedElementsIds)
        {
            ConnectedElementsIds = connectedElementsIds;
            connectedElements = new List<BomBoltConnectedElement>();
            foreach (var strInfo in connectedElementsIds.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var bltEle = new BomBoltConnectedElement(strInfo);
                if (bltEle.IsValid)
                {
                    var index = connectedElements.IndexOf(bltEle);
                    if (index != -1)
                    {
                        connectedElements[index].incrementQuantity();
                    }
                    else
                    {
                        connectedElements.Add(bltEle);
                    }
                }
            }

        }
        List<BomBoltConnectedElement> connectedElements;

        /// <summary>
        /// Returns an empty string when there are no entries, or when the first entry had no main
        /// part id.
        /// </summary>
        public string getFirstMainpartId()
        {
            if (connectedElements.Count > 0)
            {
                return connectedElements[0].MpId;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns one id per distinct entry, not per quantity, and may contain empty strings for
        /// entries without a main part id.
        /// </summary>
        public List<string> getAllMainpartIds()
        {
            List<string> rtnList = new List<string>();
            foreach (var item in connectedElements)
            {
                rtnList.Add(item.MpId);
            }
            return rtnList;
        }

        /// <summary>
        /// Must be called before the resolved-element comparison in BomBoltConnectedElement.Equals
        /// or ConnectedElement can take effect.
        /// </summary>
        internal void findConnectedElements()
        {
            foreach (var item in connectedElements)
            {
                item.findConnectedElement();
            }
        }

        // --------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // Compares the original id strings, so the same elements given in a different order or
            // with different duplicates are not equal.
            if (obj.GetType() != GetType()) return false;
            var objP = (BomBoltConnectedElements)obj;

            return ConnectedElementsIds == objP.ConnectedElementsIds;
        }

        // --------------------------------------------------------------------
        public override int GetHashCode()
        {
            // Starts at 1 and multiplies the hash of each distinct entry, so an empty list hashes
            // to 1.
            int nHash = 1;
            foreach (var connectedEle in Elements)
            {
                nHash *= connectedEle.GetHashCode();
            }
            return nHash;
        }
    }
}
