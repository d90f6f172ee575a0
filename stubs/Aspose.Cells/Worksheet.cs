// A stand-in for the Aspose.Cells library's Worksheet, over an NPOI sheet.
namespace Aspose.Cells
{
    using NPOI.SS.UserModel;

    public class Worksheet
    {
        internal Worksheet(ISheet sheet)
        {
            name = sheet.SheetName;
            cells = new Cells(sheet);
        }

        public string Name
        {
            get { return name; }
        }

        public Cells Cells
        {
            get { return cells; }
        }

        private string name;
        private Cells cells;
    }
}
