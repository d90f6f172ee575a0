/*
 * ImportToTable(string) and ImportToDataSet both run ImportAndCheckSheets first. That call opens
 * the file through CreateWorkbook and reads every worksheet with GetSheetData, which checks the
 * headers against the configured Chinese column names. It then validates each cell for emptiness
 * and length, and the sheets become tables only when both error lists are empty.
 * LstImportColumnConfig must be filled before any of these calls, or the check fails with a single
 * error. GetSheetDataToDataSet and the two GetSheetDataToDataTable overloads skip the
 * configuration and validation and copy a sheet's raw header and data rows.
 */
namespace JALDERO.Aspose
{
    using global::Aspose.Cells;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Reads one workbook, checks its sheets against LstImportColumnConfig and converts them to
    /// DataTables. Error lists and sheets are kept on the instance, so each import call adds to
    /// what earlier calls left; CollIndexStore keeps the last read of each sheet.
    /// </summary>
    public   class ImportCell
    {
        /// <summary>
        /// Only the path is stored; the column configuration starts as an empty list, so it has to
        /// be filled or assigned before importing.
        /// </summary>
        public ImportCell(string filePath)
        { this.filePath = filePath; }
        /// <summary>
        /// 导入与验证文件
        /// </summary>
        /// <returns></returns>
        public bool ImportAndCheckSheets()
        {
            bool result = true;
            try
            {

                // Without any configured column, one error is recorded and false is returned
                // before the file is even opened.
                if (!IsImportColumnConfig())
                {
                    ValidateErrorList.Add("未配置需要导入的列");
                    result = false;
                    return result;

                }

                // Replaces Sheets on every call, so a later import re-reads the file and the
                // earlier SheetEntity objects are dropped.
                sheets = GetSheetData();
                // Missing columns stop the value checks entirely. Because the list is never
                // cleared here, a column error left by an earlier call also makes this call fail.
                if (ColumnConfigErrorList.Count == 0)
                {
                    ValidateData(sheets);
                    // File problems that CreateWorkbook recorded in ValidateErrorList (missing
                    // file, wrong extension) also make the result false here.
                    result = ValidateErrorList.Count == 0;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {

                throw;
            }
            return result;
        }
        /// <summary>
        /// 是否配置需要按数据表导出的列
        /// </summary>
        /// <returns></returns>
        public bool IsImportColumnConfig()
        {
            if (LstImportColumnConfig.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 验证从文件导入的数据列是否正确
        /// </summary>
        public void ValidateColumn(SheetEntity sheet)
        {
           
            // Adds its findings to ColumnConfigErrorList; GetSheetData reads that list right after
            // this call to decide whether to load the rows.
            CheckColumnConfig(sheet, LstImportColumnConfig);

        }



        /// <summary>
        /// 检查数据导出的列集是不是都包含在上传文件中
        /// </summary>
        /// <param name="sheet">上传的文件的数据</param>
        /// <param name="columns">导入配置的列</param>
        public void CheckColumnConfig(SheetEntity sheet, List<ImportColumnConfig> columns)
        {

            // Only the configured Chinese names matter here; headers in the sheet that have no
            // configuration entry are ignored.
            List<string> CnNames = new List<string>();
            foreach (ImportColumnConfig item in columns)
            {
                CnNames.Add(item.FieldCNName);
            }
            string msg;
            foreach (string colName in CnNames)
            {
              

                // Exact, case-sensitive match against the trimmed header text. Each configured
                // name missing from a sheet adds one message that holds the sheet name and the
                // column name.
                var fieldEntry = sheet.FieldEntitys.FirstOrDefault(a => a.FieldCNName == colName);
                if (fieldEntry == null)
                {
                    msg = string.Format("{0}:缺少{1}列!", sheet.SheetName, colName);
                    ColumnConfigErrorList.Add(msg);
                }

            }

        }
        /// <summary>
        /// 检查excel文件的数据
        /// </summary>
        /// <param name="sheets">导入的数据</param>
        public void ValidateData(List<SheetEntity> sheets)
        {
            foreach (SheetEntity sheet in sheets)
            {
                //  校验数据项

                CheckSheetCellDate(sheet);
            }
        }
        /// <summary>
        /// 按SHEET验证 导入数据的合法性
        /// </summary>
        /// <param name="sheet"></param>
        public void CheckSheetCellDate(SheetEntity sheet)
        {
            //目前没有任何数据，取消校验
            if (sheet.SampleData == null) { return; }

            // Rows are counted from SampleData, which holds the data rows below the header.
            int datacount = sheet.SampleData.Count;

            foreach (var fieldEntity in sheet.FieldEntitys)
            {
                int index = fieldEntity.Index;
                // Sheet columns with no matching configuration are skipped; if several configs
                // share a Chinese name, the first one in the list is used.
                ImportColumnConfig column = LstImportColumnConfig.Where(p => p.FieldCNName == fieldEntity.FieldCNName).FirstOrDefault();
                if (column == null)
                { continue; }
                for (int i = 0; i < datacount; i++)
                {
                    // Index selects this column's cell within the row; a null cell is treated as
                    // an empty string.
                    string value= sheet.SampleData[i][index] == null ? string.Empty : sheet.SampleData[i][index].ToString();
                    // Only a required column checks for empty values; a nullable column still goes
                    // through the length check below.
                    if (!column.IsNullable)
                    {
                        //不能为空
                        if (String.IsNullOrEmpty(value))
                        {
                            
                            // i + 2 turns the zero-based data index into the worksheet's 1-based
                            // row number, because row 1 holds the headers: i = 0 is reported as
                            // row 2.
                            ValidateErrorList.Add(String.Format("{0}sheet页下第{1}行{2}列的数据不能为空!", sheet.SheetName, i + 2, fieldEntity.FieldCNName));
                        }
                    }
                    //验证长度
                    if (value.Length >column.MaxLength )
                    {
                        
                        // Length is measured on the ToString text, so numbers and dates are
                        // counted by their text form. With MaxLength 10, an 11-character value
                        // adds one message, in nullable columns too. An empty required value
                        // passes this check whenever MaxLength is zero or more.
                        ValidateErrorList.Add(String.Format("{0}sheet页下第{1}行{2}列的数据长度不能超过{3}!", sheet.SheetName, i + 2, fieldEntity.FieldCNName,column.MaxLength));
                 }
                  

                }
            }
         
        }

        /// <summary>
        /// 读取文件获取SHEET以及列和数据
        /// </summary>
        public List<SheetEntity> GetSheetData( )
        {
            List<SheetEntity> lstsheet = new List<SheetEntity>();
            try
            {
                // CreateWorkbook can record a missing file or a bad extension and still return a
                // workbook, so those cases reach the worksheet loop below.
                Workbook wk = CreateWorkbook();
                // Returns null rather than an empty list when the workbook holds no worksheets.
                if (wk.Worksheets.Count == 0)
                {
                    return null;
                }
                // The same file name is stamped on every sheet read from this workbook.
                string fileName = Path.GetFileName(filePath);
                foreach (Worksheet item in wk.Worksheets)
                {
                    //单个  Sheet
                    SheetEntity sheet = new SheetEntity();
                    sheet.SheetName = item.Name;
                    sheet.FileName = fileName;
                    //列序列和列名称

                    Dictionary<string, int> dic = new Dictionary<string, int>();
                  // Keyed by sheet name; a second read on the same instance replaces the entry.
                  CollIndexStore[item.Name] = dic;
               
                
                Cells cells = item.Cells;

                // MaxDataRow is the zero-based index of the last row holding data, so >= 1 means a
                // header row plus at least one data row. A header-only sheet gets no fields and
                // keeps SampleData null.
                if (cells.MaxDataRow >= 1)
                {

                    // Every column from 0 to MaxDataColumn gets a FieldEntity, including those
                    // whose header cell is blank.
                    for (int i = 0; i <= cells.MaxDataColumn; i++)
                    {
                        FieldEntity field = new FieldEntity();
                        field.Index = i;
                        field.FieldName = cells[0, i].StringValue.Trim();
                        field.FieldCNName = cells[0, i].StringValue.Trim();

                        sheet.FieldEntitys.Add(field);
                        // When two headers have the same text, the later column overwrites the
                        // earlier index for that name in the per-sheet map.
                        dic[field.FieldCNName] = i;
                    }
                    //验证列是否存在
                    ValidateColumn(sheet);
                    // The test looks at the whole shared list. After any sheet reports a missing
                    // column, this sheet and every later one keep SampleData null, yet they are
                    // still added to the result.
                    if (ColumnConfigErrorList.Count > 0) { continue; }

                    // The row loop reads worksheet rows 1 through MaxDataRow. With MaxDataRow 5,
                    // five rows are read (worksheet rows 2–6), and row 0 is never read as data.
                    sheet.SampleData = new ObservableCollection<ObservableCollection<object>>();
                    for (int row = 0; row < cells.MaxDataRow; row++)
                    {
                        //读取每行的数据
                        ObservableCollection<object> rowdata = new ObservableCollection<object>();
                        for (int col = 0; col <= cells.MaxDataColumn; col++)
                        {
                            // Null cells become empty strings, so each row holds exactly
                            // MaxDataColumn + 1 entries, in the same order as FieldEntitys.
                            object value = cells[row + 1, col].Value == null ? "" : cells[row + 1, col].Value;
                            rowdata.Add(value);
                        }
                        sheet.SampleData.Add(rowdata);
                    }
                }

                    // Sheets without data and sheets skipped after column errors are still added
                    // here, with SampleData left null.
                    lstsheet.Add(sheet);
             }
            }
           
            catch (Exception ex)
            {
                throw ex;

            }
            return lstsheet;
      
        }

        /// <summary>
        /// 将excel转为DataTable
        /// </summary>
        /// <param name="sheetName">sheetname</param>
        public DataTable ImportToTable(string sheetName)
        {
            // An empty table with no columns is returned when the checks fail or no sheet name
            // matches.
            DataTable table = new DataTable();
            try
            {
                // Every call re-reads the file and runs all checks again, adding to the shared
                // error lists.
                if (ImportAndCheckSheets())
                {
                    foreach (var item in sheets)
                    {
                        // Sheet names are compared case-insensitively; if more than one sheet
                        // matches, the last one converted wins.
                        if (item.SheetName.ToUpper() == sheetName.ToUpper())
                        {
                            table = ImportToTable(item);
                        }
                    }

                }
            }
            catch (Exception)
            {

                throw;
            }
            return table;
        }


        /// <summary>
        /// 将excelsheet 转为dataTable
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public DataTable ImportToTable(SheetEntity sheet)
        {

            DataTable table = new DataTable();
            try
            {
                
                // The table name is lower-cased, so it can differ from SheetName in case.
                table.TableName = sheet.SheetName.ToLower();

                // One column per configuration entry, in configuration order, named by FieldName.
                // A new DataColumn defaults to the string type.
                foreach (ImportColumnConfig config in LstImportColumnConfig)//创建Dataset
                {
                    DataColumn dataColumn = new DataColumn();

                    dataColumn.ColumnName = config.FieldName;
                    table.Columns.Add(dataColumn);
                }

                // A sheet with SampleData null yields a table that has all the configured columns
                // and no rows.
                if (sheet.SampleData != null)
                {
                    int datacount = sheet.SampleData.Count;
                    for (int i = 0; i < datacount; i++)//行循环
                    {
                        DataRow dataRow = table.NewRow();
                        //对每行数据进行填充
                        foreach (var item in sheet.FieldEntitys)
                        {
                            // Every config is tested against every sheet column, so two configs
                            // that share a FieldCNName both receive the same value.
                            foreach (ImportColumnConfig config in LstImportColumnConfig)//创建Dataset
                            {
                                // Cells whose header equals a configured FieldCNName are copied
                                // into that config's FieldName column; other table columns stay
                                // DBNull.
                                if (config.FieldCNName == item.FieldCNName)
                                {
                                    // Values are stored as ToString text; a null cell becomes an
                                    // empty string rather than DBNull.
                                    string value = sheet.SampleData[i][item.Index] == null ? string.Empty : sheet.SampleData[i][item.Index].ToString();

                                    dataRow[config.FieldName] = value;
                                }
                            }



                        }
                        table.Rows.Add(dataRow);
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }


            return table;
        }

       
        /// <summary>
        /// 验证通过的SHEET数据转为DataSet
        /// </summary>
        /// <returns></returns>
        public DataSet ImportToDataSet()
        {
            // An empty DataSet is returned when the checks fail.
            DataSet ds = new DataSet();
            try
            {
                if (ImportAndCheckSheets())
                {
                    foreach (var item in sheets)
                    {
                        DataTable table = ImportToTable(item);
                        // Tables without rows are left out, including sheets whose SampleData was
                        // never loaded. A second table with the same lower-cased name is also
                        // skipped.
                        if (!ds.Tables.Contains(table.TableName) && table.Rows.Count > 0)
                        {
                            ds.Tables.Add(table);
                        }
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
            return ds;
        }


        /// <summary>
        /// 读取EXCEL中的所有的SHEET的列名及数据（不管配置文件列名的存在否）
        /// </summary>
        /// <returns></returns>
        public DataSet GetSheetDataToDataSet()
        {
            DataSet ds = new DataSet();
            try
            {

                // Only CreateWorkbook can add to the error lists here; headers are not checked
                // against LstImportColumnConfig.
                Workbook wk = CreateWorkbook();
                if (wk.Worksheets.Count == 0)
                {
                    // Returns null instead of an empty DataSet when the workbook has no
                    // worksheets.
                    return null;
                }

                foreach (Worksheet item in wk.Worksheets)
                {
                    Cells cells = item.Cells;
                    DataTable table = new DataTable();
                    // Needs a header row, a data row and at least one column, so a header-only or
                    // empty sheet yields an empty unnamed table that is then skipped.
                    if (cells.MaxDataRow > 0 && cells.MaxDataColumn >= 0)
                    {
                        // With exportColumnName true, row 0 becomes the column names and is not
                        // counted as data. MaxDataRow + 1 therefore covers the header too: with
                        // MaxDataRow 3 and MaxDataColumn 2, a 4 by 3 block gives three data rows
                        // in three string columns.
                        table = cells.ExportDataTableAsString(0, 0, cells.MaxDataRow + 1, cells.MaxDataColumn + 1, true);

                        table.TableName = item.Name.ToLower();
                    }


                    // A second sheet whose lower-cased name matches an earlier table is skipped.
                    if (!ds.Tables.Contains(table.TableName) && table.Rows.Count > 0)
                    {
                        ds.Tables.Add(table); //添加
                    }



                }
            }
            catch (Exception)
            {

                throw;
            }
            return ds;





        }

        /// <summary>
        /// //读取有表格式时，原sheet表格赋值给DB(栏位对故)
        /// </summary>
        /// <param name="sheet"></param>
        public DataTable GetSheetDataToDataTable(Worksheet sheet)
        {
            DataTable table = new DataTable();
            try
            {
                Cells cells = sheet.Cells;

                // The table name is the lower-cased sheet name; the overload below takes the
                // caller's name unchanged.
                table.TableName = sheet.Name.ToLower();
                Dictionary<string, int> dic = new Dictionary<string, int>();

                // Columns are created only when at least one data row exists below the header;
                // otherwise the result has no columns and no rows.
                if (cells.MaxDataRow >= 1)
                {
                    for (int i = 0; i <= cells.MaxDataColumn; i++)
                    {
                        DataColumn dataColumn = new DataColumn();
                        // Header text becomes the column name as it stands. Two identical headers
                        // make Columns.Add throw a DuplicateNameException.
                        string columnName = cells[0, i].StringValue.Trim();
                        dataColumn.ColumnName = columnName;
                        table.Columns.Add(dataColumn);
                        dic[columnName] = i;
                    }

                }

                if (cells.MaxDataRow >= 1)
                {
                    for (int row = 0; row < cells.MaxDataRow; row++)
                    {
                        //读取每行的数据
                        DataRow dataRow = table.NewRow();
                        for (int col = 0; col <= cells.MaxDataColumn; col++)
                        {
                            object value = cells[row + 1, col].Value == null ? "" : cells[row + 1, col].Value;
                            // Values are written by position, so column col of the table receives
                            // worksheet column col of data row row + 1.
                            dataRow[col] = value;
                        }

                        table.Rows.Add(dataRow);
                    }

                }

            }
            catch (Exception)
            {

                throw;
            }
            return table;
        }



        /// <summary>
        /// //读取有表格式时，原sheet表格赋值给DB(栏位对故)
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="tableName"></param>
        public DataTable GetSheetDataToDataTable(Worksheet sheet, string tableName)
        {
            DataTable table = new DataTable();
            try
            {
                Cells cells = sheet.Cells;

                // Unlike the overload above, the given name is used as it stands, without
                // lower-casing.
                table.TableName = tableName;
                Dictionary<string, int> dic = new Dictionary<string, int>();

                if (cells.MaxDataRow >= 1)
                {
                    for (int i = 0; i <= cells.MaxDataColumn; i++)
                    {
                        DataColumn dataColumn = new DataColumn();
                        string columnName = cells[0, i].StringValue.Trim();
                        dataColumn.ColumnName = columnName;
                        table.Columns.Add(dataColumn);
                        dic[columnName] = i;
                    }

                }

                if (cells.MaxDataRow >= 1)
                {
                    for (int row = 0; row < cells.MaxDataRow; row++)
                    {
                        //读取每行的数据
                        DataRow dataRow = table.NewRow();
                        for (int col = 0; col <= cells.MaxDataColumn; col++)
                        {
                            object value = cells[row + 1, col].Value == null ? "" : cells[row + 1, col].Value;
                            dataRow[col] = value;
                        }

                        table.Rows.Add(dataRow);
                    }

                }

            }
            catch (Exception)
            {

                throw;
            }
            return table;
        }


        /// <summary>
        /// 创建workbook
        /// </summary>
        /// <returns></returns>
        private Workbook CreateWorkbook()
        {
            // A new empty Workbook is returned whenever the file is missing or its extension is
            // not recognised.
            Workbook wk = new Workbook();
            try
            {

                string fileName = Path.GetFileName(filePath);
                // A missing file is recorded in ValidateErrorList instead of throwing.
                if (File.Exists(filePath))
                {
                    string extension = Path.GetExtension(filePath);
                    // FileShare.ReadWrite lets the file be read while another process still has it
                    // open for writing.
                    using (FileStream fstream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Only .xls and .xlsx are opened; other extensions record an error and
                        // return an empty workbook.
                        switch (extension.ToUpper())
                        {
                            // The extension is upper-cased first, so a file ending in .xls or .XLS
                            // takes the same branch.
                            case ".XLS":

                                wk.Open(fstream);

                                break;

                            case ".XLSX":
                                wk.Open(fstream, FileFormatType.Xlsx);
                                break;

                            default:
                                ValidateErrorList.Add("上传文件格式不正确！");
                                break;
                        }
                    }
                }
                else
                {
                    ValidateErrorList.Add("上传文件不存在！");
                }
            }
            catch (Exception)
            {

                throw;
            }

            return wk;
        }


        /// <summary>
        /// 导入的文件路径
        /// </summary>
        public string FilePath
        {
            set { filePath = value; }
            get { return filePath; }
        }
        /// <summary>
        ///导入配置的列
        /// </summary>
        public List<ImportColumnConfig> LstImportColumnConfig
        {
            // Replacing the list with null makes IsImportColumnConfig throw a
            // NullReferenceException on Count.
            set { lstImportColumnConfig = value; }
            get { return lstImportColumnConfig; }
        }
        /// <summary>
        /// 记录列的序列 用于读取数据时使用
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> CollIndexStore
        {
            // Maps each sheet name to a map from trimmed header text to zero-based column index,
            // filled by GetSheetData.
            set { collIndexStore = value; }
            get { return collIndexStore; }
        }

        /// <summary>
        /// 文件中缺少的列
        /// </summary>
        public List<String> ColumnConfigErrorList
        {
            // This class only adds to the list and never clears it; assigning a new list is the
            // way to reset it between imports.
            set { columnConfigErrorList = value; }
            get { return columnConfigErrorList; }
        }
        /// <summary>
        /// 数据验证有对应
        /// </summary>
        public List<String> ValidateErrorList
        {
            set { validateErrorList = value; }
            get { return validateErrorList; }
        }

        /// <summary>
        /// Set by ImportAndCheckSheets to the result of GetSheetData; it can be null when the
        /// workbook had no worksheets.
        /// </summary>
        public List<SheetEntity> Sheets
        {
            get { return sheets; }
            set { sheets = value; }
        }


        private string filePath = "";
        private List<ImportColumnConfig> lstImportColumnConfig = new List<ImportColumnConfig>();//导入的配置参数对象     
        
        //记录列序列的信息用户读取与验证
        private Dictionary<string, Dictionary<string, int>> collIndexStore = new Dictionary<string, Dictionary<string, int>>();
        //文件中缺少的列的报错信息
        private List<String> columnConfigErrorList = new List<string>();
        //文件列数据验证的错误消息
        private List<String> validateErrorList = new List<string>();

        private List<SheetEntity> sheets = new List<SheetEntity>();
    }
}
