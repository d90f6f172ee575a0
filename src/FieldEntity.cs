/*
 * Holds the description of one sheet column: its position, its names, and settings such as length,
 * key and nullability flags. ImportCell.GetSheetData fills Index with the zero-based column number
 * and sets both FieldName and FieldCNName to the trimmed text of the header cell in row 0.
 * CheckSheetCellDate and ImportToTable then use Index to pick this column out of each SampleData
 * row, and FieldCNName to pair it with an ImportColumnConfig.
 */
namespace JALDERO.Aspose
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    
    public class FieldEntity
    {
        /// <summary>
        /// Zero-based column position, used directly as the index into each SampleData row; a
        /// header in the third worksheet column gives Index 2.
        /// </summary>
        private int _index;
        private string _fieldName;
        private string _fieldCNName;
        private string _alias;
        private int _filedLength;
        private string _ExportFiled;
        private string _fieldType;
        private bool _isKey;
        private bool _isNullAble;        
        private string _checkRule;
        /// <summary>
        /// Starts as true, so a newly created entity counts as selected until something sets it to
        /// false.
        /// </summary>
        private bool _selected = true;        
        /// <summary>
        /// Starts as null until a caller pairs this column with another entity.
        /// </summary>
        private FieldEntity _matchFieldEntity = null;
        /// <summary>
        /// Not created by the class, so FieldEntitys stays null until a collection is assigned, and
        /// adding to it before that throws.
        /// </summary>
        private ObservableCollection<FieldEntity> _fieldEntitys;

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
        /// <summary>
        /// Key used to pair a sheet column with a configuration entry; the comparison is exact and
        /// case-sensitive, against header text trimmed at read time.
        /// </summary>
        public string FieldCNName
        {
            get { return _fieldCNName; }
            set { _fieldCNName = value; }
        }
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }
        public int FiledLength
        {
            get { return _filedLength; }
            set { _filedLength = value; }
        }
        public string ExportFiled
        {
            get { return _ExportFiled; }
            set { _ExportFiled = value; }
        }
        public string FieldType
        {
            get { return _fieldType; }
            set { _fieldType = value; }
        }
        public bool IsKey
        {
            get { return _isKey; }
            set { _isKey = value; }
        }

        public bool IsNullAble
        {
            get { return _isNullAble; }
            set { _isNullAble = value; }
        }

      
        public string CheckRule
        {
            get { return _checkRule; }
            set { _checkRule = value; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }      

        public FieldEntity MatchFieldEntity
        {
            get { return _matchFieldEntity; }
            set { _matchFieldEntity = value; }
        }
        /// <summary>
        /// 扩展的属性
        /// </summary>
        public ObservableCollection<FieldEntity> FieldEntitys
        {
            get { return _fieldEntitys; }
            set { _fieldEntitys = value; }
        }    


      
        /// <summary>
        /// 验证的方式
        /// </summary>
        public int CheckType { get; set; }
        /// <summary>
        /// 枚举的验证
        /// </summary>
        public List<string> EnumList { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

    }
}
