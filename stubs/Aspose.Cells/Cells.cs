// A stand-in for the Aspose.Cells library's Cells and Cell, reading an NPOI sheet.
namespace Aspose.Cells
{
    using System;
    using System.Data;
    using NPOI.SS.UserModel;

    /// <summary>
    /// The cells of one sheet, addressed by zero-based row and column.
    /// </summary>
    public class Cells
    {
        internal Cells(ISheet sheet)
        {
            this.sheet = sheet;
            for (int row = sheet.FirstRowNum; row <= sheet.LastRowNum; row++)
            {
                IRow cellsRow = sheet.GetRow(row);
                if (cellsRow == null) { continue; }
                foreach (ICell cell in cellsRow.Cells)
                {
                    if (new Cell(cell).Type == CellType.Blank) { continue; }
                    maxDataRow = Math.Max(maxDataRow, row);
                    maxDataColumn = Math.Max(maxDataColumn, cell.ColumnIndex);
                }
            }
        }

        /// <summary>
        /// Index of the last row that holds a value, -1 for an empty sheet.
        /// </summary>
        public int MaxDataRow
        {
            get { return maxDataRow; }
        }

        /// <summary>
        /// Index of the last column that holds a value in any row, -1 for an empty sheet.
        /// </summary>
        public int MaxDataColumn
        {
            get { return maxDataColumn; }
        }

        /// <summary>
        /// The cell at a position; an empty cell where nothing is stored.
        /// </summary>
        public Cell this[int row, int column]
        {
            get
            {
                IRow cellsRow = sheet.GetRow(row);
                return new Cell(cellsRow == null ? null : cellsRow.GetCell(column));
            }
        }

        /// <summary>
        /// The block's cells as text; with exportColumnName the first row gives the column names.
        /// </summary>
        public DataTable ExportDataTableAsString(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            DataTable table = new DataTable();
            for (int col = 0; col < totalColumns; col++)
            {
                string columnName = exportColumnName ? this[firstRow, firstColumn + col].StringValue : null;
                table.Columns.Add(columnName, typeof(string));
            }
            for (int row = exportColumnName ? 1 : 0; row < totalRows; row++)
            {
                DataRow dataRow = table.NewRow();
                for (int col = 0; col < totalColumns; col++)
                {
                    dataRow[col] = this[firstRow + row, firstColumn + col].StringValue;
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }

        private ISheet sheet;
        private int maxDataRow = -1;
        private int maxDataColumn = -1;
    }

    /// <summary>
    /// One cell; a formula cell reads as its cached result.
    /// </summary>
    public class Cell
    {
        internal Cell(ICell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// Null where empty; else the string, the number as double, the bool, or a DateTime for a
        /// date-formatted number.
        /// </summary>
        public object Value
        {
            get
            {
                switch (Type)
                {
                    case CellType.String: return cell.StringCellValue;
                    case CellType.Numeric: return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue;
                    case CellType.Error: return FormulaError.ForInt(cell.ErrorCellValue).String;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// The text that the cell shows; "" where empty.
        /// </summary>
        public string StringValue
        {
            get
            {
                switch (Type)
                {
                    case CellType.Numeric: return formatter.FormatRawCellContents(cell.NumericCellValue, cell.CellStyle.DataFormat, cell.CellStyle.GetDataFormatString());
                    case CellType.Boolean: return cell.BooleanCellValue ? "TRUE" : "FALSE";
                    default: return Convert.ToString(Value);
                }
            }
        }

        internal CellType Type
        {
            get
            {
                if (cell == null) { return CellType.Blank; }
                return cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            }
        }

        private static readonly DataFormatter formatter = new DataFormatter();
        private ICell cell;
    }
}
