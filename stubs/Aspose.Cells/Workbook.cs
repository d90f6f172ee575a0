// A stand-in for the Aspose.Cells library's Workbook: it reads .xls and .xlsx files through NPOI.
namespace Aspose.Cells
{
    using System.Collections.Generic;
    using System.IO;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.XSSF.UserModel;

    /// <summary>
    /// A workbook always holds at least one sheet, so a new one holds an empty Sheet1 until a file
    /// is opened.
    /// </summary>
    public class Workbook
    {
        public Workbook()
        {
            IWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            Load(book);
        }

        /// <summary>
        /// Reads an Excel 97-2003 (.xls) file, replacing the sheets.
        /// </summary>
        public void Open(Stream stream)
        {
            Load(new HSSFWorkbook(stream));
        }

        /// <summary>
        /// Reads a file of the given format (.xlsx), replacing the sheets.
        /// </summary>
        public void Open(Stream stream, FileFormatType fileFormatType)
        {
            Load(new XSSFWorkbook(stream));
        }

        public List<Worksheet> Worksheets
        {
            get { return worksheets; }
        }

        private void Load(IWorkbook book)
        {
            worksheets = new List<Worksheet>();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                worksheets.Add(new Worksheet(book.GetSheetAt(i)));
            }
        }

        private List<Worksheet> worksheets;
    }

    /// <summary>
    /// File formats that Workbook.Open reads besides the default .xls.
    /// </summary>
    public enum FileFormatType
    {
        Xlsx
    }
}
