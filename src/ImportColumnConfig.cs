/*
 * Describes one column the importer expects. FieldCNName must equal the trimmed text of a header
 * cell, FieldName names the DataTable column the value is copied into, and IsNullable and
 * MaxLength drive the checks on each cell.
 */
namespace JALDERO.Aspose
{
    using System;
    using System.Data;
   
   
    /// <summary>
    ///导入的EXCEL对象相关配置
    /// </summary>
    public class ImportColumnConfig
    { 

      

        #region Constructors (1)

        /// <summary>
        /// The defaults make a column required, limited to 10 characters, typed as String and
        /// marked for import. Leaving out maxlength therefore rejects values longer than ten
        /// characters.
        /// </summary>
        public ImportColumnConfig(string fieldname, string fieldCNname, bool isnullable = false, int maxlength = 10, DbType fieldtype = DbType.String, bool isimportcloumn = true)
        {
           FieldName = fieldname;
           FieldCNName = fieldCNname;
           IsNullable = isnullable;
           MaxLength = maxlength;
           FieldType = fieldtype;
           IsImportColumn = isimportcloumn;
           

       }

        #endregion Constructors

        #region Properties (6)

        public  string FieldName { get; set; }

        public  string FieldCNName { get; set; }

        public  bool IsNullable { get; set; }

        public  int MaxLength { get; set; }

        public  DbType FieldType { get; set; }
      
        /// <summary>
        /// 导入配置的列是否需要导入
        /// </summary>
        public bool IsImportColumn { get; set; }
        

        #endregion Properties
    }
}
