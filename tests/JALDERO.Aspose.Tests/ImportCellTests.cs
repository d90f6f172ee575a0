/*
 * Tests of ImportCell that run against small workbooks written by NPOI into a temporary folder and
 * read back through the Aspose.Cells Workbook. Each test builds its sheets as rows of values
 * through Write. It chooses the columns to import through Import, which defaults to the Code and
 * Name configs. It then checks the resulting tables, error lists or sheet models. xUnit makes a
 * new instance for each test, so each test gets its own folder, which Dispose deletes.
 */
namespace JALDERO.Aspose.Tests
{
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using global::Aspose.Cells;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.XSSF.UserModel;
    using Xunit;

    public class ImportCellTests : IDisposable
    {
        /// <summary>
        /// The first row of each sheet; its texts are the headers that the Code() and Name()
        /// configs look for.
        /// </summary>
        private static readonly object[] Header = { "编号", "姓名" };
        /// <summary>
        /// Write stores only double values as numeric cells, so the codes are given as 1.0 and 2.0.
        /// </summary>
        private static readonly (string, object[][]) Staff = ("Staff", new[] { Header, new object[] { 1.0, "张三" }, new object[] { 2.0, "李四" } });
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // The delete is recursive, so it also removes the workbooks written into the folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ImportAndCheckSheets_passes_a_workbook_that_holds_the_configured_columns()
        {
            // The Empty sheet holds only the header row, and it still passes the check.
            ImportCell import = Import(Write("staff.xlsx", Staff, ("Empty", new[] { Header })));

            Assert.True(import.ImportAndCheckSheets());
            Assert.Empty(import.ValidateErrorList);
        }

        [Fact]
        public void ImportAndCheckSheets_fails_and_reports_why()
        {
            // The third config asks for a header that no sheet has, and the error is reported
            // under the sheet name.
            ImportCell missingColumn = Import(Write("staff.xls", Staff), Code(), Name(), new ImportColumnConfig("Dept", "部门"));
            Assert.False(missingColumn.ImportAndCheckSheets());
            Assert.Equal(new[] { "Staff:缺少部门列!" }, missingColumn.ColumnConfigErrorList);

            // A null leaves the cell unwritten, so the name in sheet row 3 is blank.
            string badValues = Write("bad.xlsx", ("Staff", new[] { Header, new object[] { 1.0, "张三" }, new object[] { 2.0, null } }));
            ImportCell invalid = Import(badValues, Code(), new ImportColumnConfig("Name", "姓名", maxlength: 1));
            Assert.False(invalid.ImportAndCheckSheets());
            // The row numbers count the header as row 1. The first name has two characters, which
            // exceeds maxlength 1, and the errors come in row order.
            Assert.Equal(new[] { "Staffsheet页下第2行姓名列的数据长度不能超过1!", "Staffsheet页下第3行姓名列的数据不能为空!" }, invalid.ValidateErrorList);

            // With isnullable set and no maxlength, the blank name passes.
            ImportCell nullable = Import(badValues, Code(), new ImportColumnConfig("Name", "姓名", isnullable: true));
            Assert.True(nullable.ImportAndCheckSheets());

            // LstImportColumnConfig is never set here.
            ImportCell unconfigured = new ImportCell(badValues);
            Assert.False(unconfigured.ImportAndCheckSheets());
            Assert.Equal(new[] { "未配置需要导入的列" }, unconfigured.ValidateErrorList);

            ImportCell missingFile = Import(Path.Combine(folder, "none.xlsx"));
            Assert.False(missingFile.ImportAndCheckSheets());
            Assert.Equal(new[] { "上传文件不存在！" }, missingFile.ValidateErrorList);
        }

        [Fact]
        public void ImportToTable_copies_a_named_sheet_into_the_configured_fields()
        {
            ImportCell import = Import(Write("staff.xls", ("Other", new[] { Header }), Staff));
            // The table is named after the sheet in lower case. The lookup by "STAFF" below finds
            // the sheet Staff, so the name match ignores case.
            Assert.Equal("other", import.ImportToTable("Other").TableName);

            DataTable table = import.ImportToTable("STAFF");

            Assert.Equal("staff", table.TableName);
            // The numeric code 1.0 comes out as "1".
            Assert.Equal(new[] { "1|张三", "2|李四" }, Rows(table));
        }

        [Fact]
        public void ImportToDataSet_holds_each_checked_sheet_that_has_rows()
        {
            // The Empty sheet has no data rows and is left out, and the columns take the field
            // names rather than the headers.
            DataSet ds = Import(Write("staff.xlsx", Staff, ("Empty", new[] { Header }))).ImportToDataSet();

            Assert.Equal(new[] { "staff" }, ds.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal(new[] { "Code", "Name" }, ds.Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "1|张三", "2|李四" }, Rows(ds.Tables[0]));
        }

        [Fact]
        public void GetSheetDataToDataSet_reads_every_sheet_with_rows_as_it_stands()
        {
            // No configs are given here, so each sheet's first row supplies its column names,
            // whatever the headers are.
            string path = Write("codes.xls", ("Codes", new[] { new object[] { "编号" }, new object[] { 1.0 }, new object[] { 2.0 } }), ("Empty", new[] { Header }), Staff);

            DataSet ds = new ImportCell(path).GetSheetDataToDataSet();

            Assert.Equal(new[] { "codes", "staff" }, ds.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal("编号", ds.Tables["codes"].Columns[0].ColumnName);
            Assert.Equal(new[] { "1", "2" }, Rows(ds.Tables["codes"]));
            Assert.Equal(new[] { "1|张三", "2|李四" }, Rows(ds.Tables["staff"]));
        }

        [Fact]
        public void GetSheetDataToDataTable_reads_a_worksheet_that_the_caller_opened()
        {
            Workbook wk = new Workbook();
            using (FileStream stream = File.OpenRead(Write("staff.xlsx", Staff)))
            {
                wk.Open(stream, FileFormatType.Xlsx);
            }
            // The path is empty because GetSheetDataToDataTable reads the worksheet it is handed.
            ImportCell import = new ImportCell("");

            // Without a name the table takes the lower-cased sheet name, and a given name is kept
            // as written.
            foreach ((DataTable table, string name) in new[] { (import.GetSheetDataToDataTable(wk.Worksheets[0]), "staff"), (import.GetSheetDataToDataTable(wk.Worksheets[0], "Team"), "Team") })
            {
                Assert.Equal(name, table.TableName);
                Assert.Equal("姓名", table.Columns[1].ColumnName);
                Assert.Equal(new[] { "1|张三", "2|李四" }, Rows(table));
            }
        }

        [Fact]
        public void GetSheetData_models_sheets_fields_and_rows()
        {
            ImportCell import = Import(Write("staff.xlsx", Staff));

            // Only one sheet is written, so exactly one model is expected.
            SheetEntity sheet = Assert.Single(import.GetSheetData());

            Assert.Equal("Staff", sheet.SheetName);
            Assert.Equal("staff.xlsx", sheet.FileName);
            // Each field pairs its column position with its header text.
            Assert.Equal(new[] { "0:编号", "1:姓名" }, sheet.FieldEntitys.Select(f => f.Index + ":" + f.FieldCNName));
            // SampleData starts at the first data row and keeps raw values, so the code stays the
            // double 2.0.
            Assert.Equal(new object[] { 2.0, "李四" }, sheet.SampleData[1]);
            // The lookup goes from sheet name to header text to column index.
            Assert.Equal(1, import.CollIndexStore["Staff"]["姓名"]);
        }

        private static ImportColumnConfig Code()
        {
            return new ImportColumnConfig("Code", "编号");
        }

        private static ImportColumnConfig Name()
        {
            return new ImportColumnConfig("Name", "姓名");
        }

        /// <summary>
        /// When no configs are passed, the Code and Name pair is used.
        /// </summary>
        private static ImportCell Import(string path, params ImportColumnConfig[] configs)
        {
            ImportCell import = new ImportCell(path);
            import.LstImportColumnConfig = configs.Length > 0 ? configs.ToList() : new[] { Code(), Name() }.ToList();
            return import;
        }

        /// <summary>
        /// Joining each row's items with '|' lets a whole row be compared as one string.
        /// </summary>
        private static string[] Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// A name ending in .xls gets the Excel 97-2003 format and any other name gets .xlsx. Each
        /// sheet is filled from row 0 and saved in the test folder, and the method returns its
        /// path.
        /// </summary>
        private string Write(string fileName, params (string Name, object[][] Rows)[] sheets)
        {
            IWorkbook book = fileName.EndsWith(".xls") ? new HSSFWorkbook() : new XSSFWorkbook();
            foreach ((string name, object[][] rows) in sheets)
            {
                ISheet sheet = book.CreateSheet(name);
                for (int r = 0; r < rows.Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        if (rows[r][c] is double number) { row.CreateCell(c).SetCellValue(number); }
                        else if (rows[r][c] != null) { row.CreateCell(c).SetCellValue((string)rows[r][c]); }
                    }
                }
            }
            string path = Path.Combine(folder, fileName);
            using (FileStream stream = File.Create(path))
            {
                book.Write(stream);
            }
            return path;
        }
    }
}
