using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using System.IO;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Static helpers for the BOM report. Every comparer here returns 1 when the first value sorts
    /// before the second, 0 on a tie, and -1 when it sorts after.
    /// </summary>
    public static class BomUtils
    {
        public static System.Globalization.NumberFormatInfo m_OriginalNumberFormat = null;
        private static bool automaticTests = false;

        public static bool AutomaticTests
        {
            get
            {
                return automaticTests;
            }
            set
            {
                automaticTests = value;
            }
        }

        private static bool runSilent = false;

        public static bool RunSilent
        {
            get
            {
                return runSilent;
            }
            set
            {
                runSilent = value;
            }
        }

        /// <summary>
        /// The collection indexer returns null when no attribute has that name.
        /// </summary>
        public static XmlAttribute FindAttributeByName(XmlAttributeCollection listNodes, string nodeName)
        {
            XmlAttribute retNode = listNodes[nodeName];
            return retNode;
        }

        /// <summary>
        /// With bSortUp true, 3 against 5 gives 1, 5 against 5 gives 0 and 5 against 3 gives -1.
        /// With bSortUp false the signs are swapped.
        /// </summary>
        public static int isLower(double d1, double d2, bool bSortUp)
        {
            int retVal = 1;
            // Boxed Equals treats NaN as equal to NaN, so two NaN values tie instead of falling
            // through to 1.
            if (object.Equals(d1, d2))
            {
                retVal = 0;
            }
            else if (d1 > d2)
            {
                retVal = -1;
            }
            if (!bSortUp)
            {
                retVal = -retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Natural sorting
        /// </summary>
        public static int isLower(string s1, string s2, bool bSortUp)
        {
            //In Standard Panels, we have some names like System 22.1, System 22.10 and System 22.2.
            //If the sorting is implemented in the official SP way (that is start comparing from the right side to the left side), these names will be sorted as
            //System 22.1, System 22.2 and System 22.10. This is wrong because we display panel positions formatted with the default numeric format, which
            //removes the decimals 0 (System 22.10 will be displayed as System 22.1). We have to compare the string from left to right and to implement a sorting
            //algorithm like SP because System 22.1.1 can't be sorted as System 22.1.2 and System 22.1.10.

            if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2))
                return 0;
            else if (string.IsNullOrEmpty(s1))
                return -1;
            else if (string.IsNullOrEmpty(s2))
                return 1;

            // Null or empty s1 gives -1 and null or empty s2 gives 1, whatever bSortUp is.
            if (s1 == s2)
                return 0;

            int s1Length = s1.Length;
            int s2Length = s2.Length;

            int s1Pos = 0;
            int s2Pos = 0;

            // test special case, else it leave in loop when s1 = "-" and s2 = "-c" (example can be T bolid)
            if (1 == s1Length && s1 == "-")
                return -1;
            if (1 == s2Length && s2 == "-")
                return 1;

            // Each pass cuts one run of all digits or all non-digits from each string and compares
            // the two runs. Digit runs compare by value and other runs compare as text.
            while (s1Pos < s1Length && s2Pos < s2Length)
            {
                char s1Char = s1[s1Pos];
                char s2Char = s2[s2Pos];
                // try to store  the same type
                char[] s1NormalisedStrBfr = new char[s1Length];
                int s1CurPosNormalized = 0; //I use an indexer instead of int.Parse(s1NormalisedStrBfrNoSpaces[s1CurPosNormalized]) because TryParse will fail on System 22.99999999998
                char[] s2NormalisedStrBfr = new char[s2Length];
                int s2CurPosNormalized = 0;

                // Check the kind of the characters we want to compare
                do
                {
                    // The run type is fixed by the run's first character. The run ends at the
                    // first character of the other type or at the end of the string.
                    s1NormalisedStrBfr[s1CurPosNormalized++] = s1Char;
                    ++s1Pos;
                    if (s1Pos >= s1Length)
                        break;
                    s1Char = s1[s1Pos];
                } while (char.IsDigit(s1Char) == char.IsDigit(s1NormalisedStrBfr[0]));

                do
                {
                    s2NormalisedStrBfr[s2CurPosNormalized++] = s2Char;
                    ++s2Pos;
                    if (s2Pos >= s2Length)
                        break;
                    s2Char = s2[s2Pos];
                } while (char.IsDigit(s2Char) == char.IsDigit(s2NormalisedStrBfr[0]));

                // The buffers are sized to the whole string, so each run string also carries the
                // unused trailing buffer characters.
                string s1Normalised = new string(s1NormalisedStrBfr);
                string s2Normalised = new string(s2NormalisedStrBfr);

                int cmpResult;
                if (char.IsDigit(s1NormalisedStrBfr[0]) && char.IsDigit(s2NormalisedStrBfr[0]))
                {
                    //long is a 64 bit value which can have numbers from -9223372036854775808 to +9223372036854775807. So, even with 14 digits,
                    //we will can't have an overflow. Even if we have 18 digits numbers (in plans we don't have to much 18 digits numbers...), 
                    //we can work with a biginteger
                    long s1Val = 0;
                    // A digit run too long for a long fails TryParse and counts as 0.
                    long s2Val = 0;
                    long.TryParse(s1Normalised, out s1Val); //we should try parse with currentculture, but SP didn't handle this case, so I keep the same implementation.
                    long.TryParse(s2Normalised, out s2Val);
                    // "Item10" against "Item9" compares 10 with 9, so with bSortUp true the result
                    // is -1 and Item9 comes first. Leading zeros are ignored, so "07" ties with
                    // "7".
                    cmpResult = s1Val.CompareTo(s2Val);
                }
                else
                    cmpResult = s1Normalised.CompareTo(s2Normalised);

                if (cmpResult != 0)
                {
                    if (bSortUp) return -cmpResult;
                    else return cmpResult;
                }
            } // while (s1Pos < s1Length && s2Pos < s2Length)

            // Reached when every compared run tied. The shorter string wins. With bSortUp true,
            // "P1" against "P1-A" gives 1.
            if (bSortUp)
                return Math.Sign(s2Length - s1Length);
            else
                return Math.Sign(s1Length - s2Length);
        }

        /// <summary>
        /// Compares two rows field by field, where field ii uses sorting.SortType[ii] and
        /// sorting.SortDirection[ii]. SortType must have at least as many entries as the shorter
        /// row. A null row gives -1 and a non-null one gives 1.
        /// </summary>
        public static int BomItemIsLower(string[] s1, string[] s2, BomSorting sorting)
        {
            int retValue = 1;
            int pos = 0;
            // all NUll
            if ((s1 == null) && (s2 == null))
            {
                retValue = 0;
            }
            else if (s1 == null)
            {
                retValue = -1;
            }
            else if (s2 == null)
            {
                retValue = 1;
            }
            else
            {

                int count1 = s1.Length;
                int count2 = s2.Length;
                int nMax = count1;
                if (count2 < count1)
                    nMax = count2;
                // check equal length call
                retValue = 0;
                // This length result survives only if no field is compared. Every compared field
                // overwrites it.
                if (count1 != count2)
                {
                    if (count1 < count2)
                    {
                        retValue = 1;
                    }
                    else
                    {
                        retValue = -1;
                    }
                }
                // Strings compare from left to right
                for (int ii = 0; ii < nMax; ii++)
                {
                    string ts1 = s1[ii];
                    string ts2 = s2[ii];
                    if (!string.IsNullOrEmpty(ts1) && !string.IsNullOrEmpty(ts2))
                    {
                        // For a kDown field, isLower gets false and its result is flipped here,
                        // which restores ascending order. The flip after the loop then makes the
                        // field descend.
                        if ((int)sorting.SortType[ii] == (int)eSortType.kAlphaNumeric)
                        {
                            retValue = isLower(ts1, ts2, sorting.SortDirection[ii] == eSortingDirection.kUp);
                            if (sorting.SortDirection[ii] == eSortingDirection.kDown)
                                retValue = -retValue;
                        }
                        else if (sorting.SortType[ii] == eSortType.kNumericOnly)
                        {
                            double val1 = 0;
                            double val2 = 0;
                            double.TryParse(ts1, out val1);
                            double.TryParse(ts2, out val2);
                            retValue = isLower(val1, val2, sorting.SortDirection[ii] == eSortingDirection.kUp);
                            if (sorting.SortDirection[ii] == eSortingDirection.kDown)
                                retValue = -retValue;
                        }
                        else
                        {
                            // Any other sort type uses plain string comparison, inverted into the
                            // 1-means-first convention.
                            int ret = ts1.CompareTo(ts2);
                            if (ret > 0)
                                retValue = -1;
                            else if (ret < 0)
                                retValue = 1;
                            else
                                retValue = 0;
                        }
                    }
                    else if (string.IsNullOrEmpty(ts1) && string.IsNullOrEmpty(ts2))
                        retValue = 0;
                    else if (string.IsNullOrEmpty(ts1))
                        retValue = -1;
                    else
                        retValue = 1;


                    // The first field that differs decides. Its position selects the direction
                    // applied below.
                    if (retValue != 0)
                    {
                        pos = ii;
                        break;
                    }

                }

            }
            // The null-row and no-difference cases use field 0's direction.
            if ((pos < sorting.SortDirection.Count) && (sorting.SortDirection[pos] == eSortingDirection.kDown))
                retValue = -retValue;
            return retValue;
        }

        // QSort for Details Items, equence in original list will kepp for part numbers

		public static void QSortBomLogicGroupDetailDrawings(ArrayList srcArray, int startPos, int endPos, bool bUseSPSorting)
		{
			// In-place quicksort over the inclusive range startPos..endPos. True selects SPSorting
			// and false selects DSorting, the reverse of QSortBomItems' flag.
			int ii, jj;
			string[] pivot;
			ii = startPos;
			jj = endPos;
			if (ii >= jj) return;
			// The pivot key is read before any swap, so moving the pivot element does not change
			// it. The pivot compared with itself returns 0, which stops both scans inside the
			// range.
			pivot = ((BomLogicGroupDetailDrawing)srcArray[(startPos + endPos) / 2]).DetailDrawing.strLexSort; // pivot is middle array element
            BomSorting sortObj = BomItem.SPSorting;
            if (!bUseSPSorting)
                sortObj = BomItem.DSorting;
			while (true)
			{
                while (BomUtils.BomItemIsLower(((BomLogicGroupDetailDrawing)srcArray[ii]).DetailDrawing.strLexSort, pivot, sortObj) == 1) ii++;// compares from left side
				while (BomUtils.BomItemIsLower(((BomLogicGroupDetailDrawing)srcArray[jj]).DetailDrawing.strLexSort, pivot, sortObj) == -1) jj--; // compares from right side to left

				// Elements that tie with the pivot are swapped too, so equal keys can end up on
				// either side.
				if (ii <= jj)
				{
					BomLogicGroupDetailDrawing temp = (BomLogicGroupDetailDrawing)srcArray[ii]; // switch values
					srcArray[ii] = srcArray[jj];
					srcArray[jj] = temp;
					ii++;
					jj--;
				}
				if (ii > jj) break;
			}
			// jj and ii have crossed, so the two recursive ranges do not overlap.
			if (startPos < jj) QSortBomLogicGroupDetailDrawings(srcArray, startPos, jj, bUseSPSorting);
			if (ii < endPos) QSortBomLogicGroupDetailDrawings(srcArray, ii, endPos, bUseSPSorting);
		}
        #region LogicItem Sort functions
        // QSort for Details Items, equence in original list will kepp for part numbers
        public static void QSortBomLogicItems(ArrayList srcArray, int startPos, int endPos)
        {
            // Same partition scheme as above, always using BomItem.SPSorting on each item's
            // m_myItem key.
            int indxCur = startPos;
            int indxEnd = endPos;
            if (indxCur >= indxEnd) return;
            string[] strPivot = ((BomLogicItem)srcArray[(startPos + endPos) / 2]).m_myItem.strLexSort; // pivot is middle array element
            while (true)
            {
                while (BomUtils.BomItemIsLower(((BomLogicItem)srcArray[indxCur]).m_myItem.strLexSort, strPivot, BomItem.SPSorting) == 1) // compares from left side
                    indxCur++;// compares from left side
                while (BomUtils.BomItemIsLower(((BomLogicItem)srcArray[indxEnd]).m_myItem.strLexSort, strPivot, BomItem.SPSorting) == -1) // compares from right side to left
                    indxEnd--;

                if (indxCur <= indxEnd)
                {
                    BomLogicItem swapItem = (BomLogicItem)srcArray[indxCur]; // switch values
                    srcArray[indxCur] = srcArray[indxEnd];
                    srcArray[indxEnd] = swapItem;
                    indxCur++;
                    indxEnd--;
                }
                if (indxCur > indxEnd) break;
            }
            if (startPos < indxEnd) QSortBomLogicItems(srcArray, startPos, indxEnd);
            if (indxCur < endPos) QSortBomLogicItems(srcArray, indxCur, endPos);
        }
        #endregion
        #region Item Sort functions
        // QSort for Items
        public static void QSortBomItems(ArrayList srcArray, int startPos, int endPos, ref BomItem swapItem, bool bUseDSorting)
        {
            // Quicksort over an inclusive range. True selects DSorting and false selects
            // SPSorting.
            int ii, jj;
            string[] pivot;
            ii = startPos;
            jj = endPos;
            if (ii >= jj) return;
            pivot = ((BomItem)srcArray[(startPos + endPos) / 2]).strLexSort; // pivot is middle array element
            BomSorting sortObj = BomItem.SPSorting;
            if (bUseDSorting)
                sortObj = BomItem.DSorting;
            while (true)
            {
                while (BomUtils.BomItemIsLower(((BomItem)srcArray[ii]).strLexSort, pivot, sortObj) == 1) ii++;// compares from left side
                while (BomUtils.BomItemIsLower(((BomItem)srcArray[jj]).strLexSort, pivot, sortObj) == -1) jj--; // compares from right side to left

                if (ii <= jj)
                {
                    // swapItem is only scratch space. After the sort it holds whichever element
                    // was swapped last.
                    swapItem = (BomItem)srcArray[ii]; // switch values
                    srcArray[ii] = srcArray[jj];
                    srcArray[jj] = swapItem;
                    ii++;
                    jj--;
                }
                if (ii > jj) break;
            }
            if (startPos < jj) QSortBomItems(srcArray, startPos, jj, ref swapItem, bUseDSorting);
            if (ii < endPos) QSortBomItems(srcArray, ii, endPos, ref swapItem, bUseDSorting);
        }
        // QSort for Items
        public static void QSortBomItems(BomItem[] srcArray, int startPos, int endPos, ref BomItem swapItem, bool bUseDSorting)
        {
            // Array overload with the same partition, flag meaning and swapItem behaviour as the
            // ArrayList version.
            int ii, jj;
            string[] pivot;
            ii = startPos;
            jj = endPos;
            if (ii >= jj) return;
            pivot = srcArray[(startPos + endPos) / 2].strLexSort; // pivot is middle array element
            BomSorting sortObj = BomItem.SPSorting;
            if (bUseDSorting)
                sortObj = BomItem.DSorting;
            while (true)
            {
                while (BomUtils.BomItemIsLower(srcArray[ii].strLexSort, pivot, sortObj) == 1) ii++;// compares from left side
                while (BomUtils.BomItemIsLower(srcArray[jj].strLexSort, pivot, sortObj) == -1) jj--; // compares from right side to left

                if (ii <= jj)
                {
                    swapItem = srcArray[ii]; // switch values
                    srcArray[ii] = srcArray[jj];
                    srcArray[jj] = swapItem;
                    ii++;
                    jj--;
                }
                if (ii > jj) break;
            }
            if (startPos < jj) QSortBomItems(srcArray, startPos, jj, ref swapItem, bUseDSorting);
            if (ii < endPos) QSortBomItems(srcArray, ii, endPos, ref swapItem, bUseDSorting);
        }
        #endregion
        #region Assembly Sort functions
        // QSort for Assemblies
        public static void QSortAssemblies(List<BomAssembly> srcArray, int startPos, int endPos, ref BomAssembly swapItem)
        {
            // Sorts by Name with isLower in ascending order. Only exactly 1 or -1 moves a scan.
            int ii, jj;
            string pivot;
            ii = startPos;
            jj = endPos;
            if (ii >= jj) return;
            pivot = srcArray[(startPos + endPos) / 2].Name; // pivot is middle array element
            while (true)
            {
                while (BomUtils.isLower(srcArray[ii].Name, pivot, true) == 1) ii++;// compares from left side
                while (BomUtils.isLower(srcArray[jj].Name, pivot, true) == -1) jj--; // compares from right side to left

                if (ii <= jj)
                {
                    swapItem = srcArray[ii]; // switch values
                    srcArray[ii] = srcArray[jj];
                    srcArray[jj] = swapItem;
                    ii++;
                    jj--;
                }
                if (ii > jj) break;
            }
            if (startPos < jj) QSortAssemblies(srcArray, startPos, jj, ref swapItem);
            if (ii < endPos) QSortAssemblies(srcArray, ii, endPos, ref swapItem);
        }

        #endregion
        #region MainPart Sort functions

        // QSort for MainParts
        public static void QSortMainParts(List<BomMainPart> srcArray, int startPos, int endPos, ref BomMainPart swapItem)
        {
            // Sorts main parts by m_strMPLexSort using BomMainPart.MPSorting, with the same
            // partition and swapItem behaviour as above.
            int ii, jj;
            string[] pivot;
            ii = startPos;
            jj = endPos;
            if (ii >= jj) return;
            pivot = srcArray[(startPos + endPos) / 2].m_strMPLexSort; // pivot is middle array element
            while (true)
            {
                while (BomUtils.BomItemIsLower(srcArray[ii].m_strMPLexSort, pivot, BomMainPart.MPSorting) == 1) ii++;// compares from left side
                while (BomUtils.BomItemIsLower(srcArray[jj].m_strMPLexSort, pivot, BomMainPart.MPSorting) == -1) jj--; // compares from right side to left

                if (ii <= jj)
                {
                    swapItem = srcArray[ii]; // switch values
                    srcArray[ii] = srcArray[jj];
                    srcArray[jj] = swapItem;
                    ii++;
                    jj--;
                }
                if (ii > jj) break;
            }
            if (startPos < jj) QSortMainParts(srcArray, startPos, jj, ref swapItem);
            if (ii < endPos) QSortMainParts(srcArray, ii, endPos, ref swapItem);
        }

        #endregion

        /// <summary>
        /// Get complete Path for TXML Process File
        /// </summary>
        public static string GetProcessXMLFullPath()
        {
            // GetTempPath ends with a separator, so plain concatenation gives a valid path.
            string strBuild = Path.GetTempPath() + Autodesk.AdvanceSteel.AstBomReport.Properties.Settings.Default.XmlDataSource;

            // The process id keeps concurrent instances from sharing one data file. For a setting
            // of "Data.xml" and process 1234 this gives "Data1234.xml" in the temp folder. The
            // last four characters are cut whatever they are.
            int nId = System.Diagnostics.Process.GetCurrentProcess().Id;
            // cut ".xml" and instert process ID
            return strBuild.Remove(strBuild.Length - 4) + nId.ToString() + ".xml";
        }

        /// <summary>
        /// Returns Path + Name of Wmf File to store Drawing Image for XmlReport
        /// </summary>
        /// <param name="nIndex">Index counter of wmf</param>
        /// <returns>Path + File name</returns>
        public static string GetGrWmfTempFullPath(int nIndex)
        {
            // Process 1234 and index 3 give "grWmfTemp_1234_3.wmf" in the temp folder.
            return  System.IO.Path.GetTempPath() + "grWmfTemp_" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + "_" + nIndex.ToString() + ".wmf";
        }

        /// <summary>
        /// Length 0 returns "" even for a null text. Any positive length with a null text throws on
        /// text.Length.
        /// </summary>
        public static string Left(string text, int length)
        {
            // Check for invalid lengths.
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length,
                    "length must be > 0");
            }
            // Check for zero-length requests or an empty start string.
            if (length == 0 || text.Length == 0)
            {
                return "";
            }
            // Return entire string if it's too short.
            if (text.Length <= length)
            {
                return text;
            }
            // Otherwise, return the leftmost portion requested.
            return text.Substring(0, length);
        }

        public static bool IsNumeric(string str)
        {
            bool isnum = true;
            // Only digits, '.' and ',' are checked. "1.2,3" passes, a sign or a space fails, an
            // empty string returns true, and null throws.
            string allowedvalues = ("0123456789.,");
            for (int i = 0; i < str.Length; i++)
            {
                if (!allowedvalues.Contains(str.Substring(i, 1)))
                {
                    isnum = false;
                    break;
                }
            }
            return isnum;
        }

        public static bool IsItemPresent(int nVisibleItemsMask, int nObj)
        {
            // With mask 5, nObj 2 gives true and nObj 1 gives false. The shift count is taken
            // modulo 32, so nObj 32 tests bit 0.
            return (nVisibleItemsMask & (1 << nObj)) != 0;
        }

        /// <summary>
        /// Replaces each "%%text(N)" or "%%text(TYPE,N)" token with prompt N of the region type and
        /// returns how many replacements were made. For example, "%%text(12)" reads prompt 12 of
        /// "BOM".
        /// </summary>
        public static int ReplacePrompts(string value, out string localizedString)
        {
            localizedString = value;
            // A TYPE given in one token stays in effect for the later tokens that carry only a
            // number.
            string sDslRegionType = "BOM";
            int nChangeCount = 0;
            int nPos = 0;
            int nEnd = 0;

            do
            {
                nPos = localizedString.IndexOf("%%text(", nEnd);
                if (nPos != -1)
                {
                    // Seven is the length of "%%text(". A token with no closing parenthesis ends
                    // the search and leaves the rest of the text unchanged.
                    nEnd = localizedString.IndexOf(")", nPos + 7);
                    if ((nEnd != -1) && ((nEnd - nPos) > 0))
                    {
                        // TryParse accepts surrounding blanks in the number, but TYPE is used
                        // exactly as written.
                        string txtReplace = localizedString.Substring(nPos + 7, nEnd - nPos - 7);
                        txtReplace.Trim();
                        if (!string.IsNullOrWhiteSpace(txtReplace))
                        {
                            string[] parts = txtReplace.Split(new char[] { ',' });
                            int nNr = -1;
                            if (parts.Length == 2)
                            {
                                sDslRegionType = parts[0];
                                Int32.TryParse(parts[1], out nNr);
                            }
                            else
                            {
                                Int32.TryParse(parts[0], out nNr);
                            }
                            // A number of zero or less, or one that does not parse, leaves the
                            // token in place. The search then continues after its closing
                            // parenthesis.
                            if (nNr > 0)
                            {
                                string txtPromt = AstCrtlDb.Instance.readPrompt(sDslRegionType, "PRP", nNr);
                                string txtold = localizedString.Substring(nPos, nEnd - nPos + 1);
                                // Replace changes every identical token at once, but the count
                                // goes up only once.
                                localizedString = localizedString.Replace(txtold, txtPromt);
                                ++nChangeCount;
                                // The search resumes after the inserted text, so a "%%text("
                                // inside a prompt is never expanded.
                                nEnd = nPos + txtPromt.Length;
                            }
                        }
                    }
                }
                else
                {
                    // No further token was found, so the loop ends.
                    nEnd = -1;
                }

            } while (nEnd != -1);

            return nChangeCount;
        }

        /// <summary>
        /// Returns true only when the attribute was rewritten.
        /// </summary>
        internal static bool RenameDrawingIssueDate(ref XmlAttribute attrText)
        {
            bool bRet = false;
            // read database
            DataRow[] rows = BomDbAccess.GetTokenByKey("DrawingIssueDate");
            // A missing token, or more than one matching row, leaves the attribute unchanged.
            if ((attrText != null) && (rows != null) && (rows.Length == 1))
            {
                // A null RunName still produces "_  _".
                attrText.Value = "_ " + rows[0]["RunName"]?.ToString() + " _";
                bRet = true;
            }
            return bRet;
        }
    }
}
