// The library's example: dotnet run --project example -- <workbook> [header=FieldName ...]
namespace JALDERO.Aspose.Example
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class Program
    {
        public static void Main(string[] args)
        {
            // The first argument is the workbook path and is required; running with no arguments
            // throws before anything is read.
            ImportCell import = new ImportCell(args[0]);
            DataSet ds;
            if (args.Length > 1)
            {
                List<ImportColumnConfig> configs = new List<ImportColumnConfig>();
                foreach (string pair in args.Skip(1))
                {
                    // Splitting at the first '=' only lets the field name keep any later '='. An
                    // argument with no '=' has no parts[1] and throws.
                    string[] parts = pair.Split(new[] { '=' }, 2);
                    // The pair is written header=FieldName, but the field name is passed first, so
                    // the two swap here.
                    configs.Add(new ImportColumnConfig(parts[1], parts[0]));
                }
                import.LstImportColumnConfig = configs;
                ds = import.ImportToDataSet();
                // Zero tables is the only failure signal read here; the error lists are then
                // printed together.
                if (ds.Tables.Count == 0)
                {
                    Console.WriteLine("check failed");
                    import.ColumnConfigErrorList.Concat(import.ValidateErrorList).ToList().ForEach(Console.WriteLine);
                }
            }
            else
            {
                // With no columns configured, every sheet is read as it stands.
                ds = import.GetSheetDataToDataSet();
            }
            foreach (DataTable table in ds.Tables)
            {
                Console.WriteLine(table.TableName + ": " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in table.Rows)
                {
                    Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
                }
            }
        }
    }
}
