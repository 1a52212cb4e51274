// Stand-in for the host's report engine: the Excel export (.xls or .xlsx, a row per printed section).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Autodesk.AdvanceSteel.ReportControls
{
    public enum FileFormat
    {
        Xls,
        Excel2007Data
    }

    /// <summary>
    /// One sheet; each printed section is a row, each text a cell in the column of its left edge
    /// (the same left edge gives the same column on every page). Texts that parse as numbers in
    /// the current culture become numeric cells.
    /// </summary>
    public class XlsExport : IExport, IDisposable
    {
        public FileFormat FileFormat { get; set; } = FileFormat.Xls;
        /// <summary>Leaves out rows with no text.</summary>
        public bool RemoveVerticalSpace { get; set; }
        /// <summary>Lets rows take their default height instead of their section's height.</summary>
        public bool AutoRowHeight { get; set; }

        public object PropertyGridObject
        {
            get { return this; }
        }

        public void Export(SectionDocument document, string filePath)
        {
            List<PrintedSection> sections = document.Pages.SelectMany(page => page.Sections).ToList();
            List<float> columns = sections.SelectMany(section => section.Items)
                .Where(item => item.Text != null)
                .Select(item => (float)Math.Round(item.Left, 2))
                .Distinct().OrderBy(left => left).ToList();

            IWorkbook workbook = FileFormat == FileFormat.Excel2007Data ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Report");
            int rowIndex = 0;
            foreach (PrintedSection section in sections)
            {
                List<PrintedItem> items = section.Items.Where(item => !string.IsNullOrEmpty(item.Text)).ToList();
                if (RemoveVerticalSpace && items.Count == 0)
                    continue;
                IRow row = sheet.CreateRow(rowIndex++);
                if (!AutoRowHeight)
                    row.HeightInPoints = Math.Max(section.Height * 72, 1);
                foreach (PrintedItem item in items)
                {
                    ICell cell = row.GetCell(columns.IndexOf((float)Math.Round(item.Left, 2)), MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    double number;
                    if (double.TryParse(item.Text, out number))
                        cell.SetCellValue(number);
                    else
                        cell.SetCellValue(cell.CellType == CellType.String ? cell.StringCellValue + " " + item.Text : item.Text);
                }
            }

            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
            workbook.Close();
        }

        public void Dispose()
        {
        }
    }
}
