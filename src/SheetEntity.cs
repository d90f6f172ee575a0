/*
 * Holds one worksheet as read: its name, the source file name, a FieldEntity per header column,
 * and SampleData, a list of rows that each hold one object per column. GetSheetData leaves
 * SampleData null when the sheet has no data rows or when column checks failed, and both the value
 * checks and the table conversion treat null as having no rows.
 */
namespace JALDERO.Aspose
{
    using System;
    using System.Collections.ObjectModel;
    
    /// <summary>
    ///读取和创建的sheet实体
    /// </summary>
    public class SheetEntity
    {
        #region Properties (7)


        private string _sheetID;
        private string _sheetName;
        private string _fileName;
        /// <summary>
        /// Created with the entity, so GetSheetData can add columns straight away without assigning
        /// a collection first.
        /// </summary>
        private ObservableCollection<FieldEntity> _fieldEntitys = new ObservableCollection<FieldEntity>();
        private int _isContainHeader;
        private ObservableCollection<ObservableCollection<Object>> _sampleData;

        public string SheetID
        {
            get { return _sheetID; }
            set { _sheetID = value; }
        }

        public string SheetName
        {
            get { return _sheetName; }
            set { _sheetName = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public ObservableCollection<FieldEntity> FieldEntitys
        {
            get { return _fieldEntitys; }
            set { _fieldEntitys = value; }
        }

        public int IsContainHeader
        {
            get
            {
                return _isContainHeader;
            }
            set
            {
                // Assigns only when the value differs; nothing else happens on change.
                if (_isContainHeader != value)
                {
                    _isContainHeader = value;
                }
            }
        }
        /// <summary>
        /// Indexed as SampleData[row][column], where row 0 is the first row below the header and
        /// column is FieldEntity.Index.
        /// </summary>
        public ObservableCollection<ObservableCollection<Object>> SampleData
        {
            get { return _sampleData; }
            set { _sampleData = value; }
        }

        /// <summary>
        /// 导入库的表明
        /// </summary>
        public String TableName { get; set; }

        public String Remark { get; set; }

        #endregion Properties
    }
}
