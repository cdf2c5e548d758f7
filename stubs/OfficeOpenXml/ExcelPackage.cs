// Stand-in for the EPPlus 5 members that the forms call (EPPlus 5 and newer is under a
// non-commercial licence). Each call is handed on to EPPlus 4.5.3.3, which writes the workbook.
extern alias EPPlus4;

using System;
using System.IO;

namespace OfficeOpenXml {
    /// <summary>The licence kinds of EPPlus 5; EPPlus 4 needs none, so the value is only kept.</summary>
    public enum LicenseContext {
        Commercial
    }

    public class ExcelPackage : IDisposable {
        private readonly EPPlus4::OfficeOpenXml.ExcelPackage package;

        /// <summary>
        /// Unlike EPPlus 5, which throws when LicenseContext was never set, this constructor makes
        /// no licence check.
        /// </summary>
        public ExcelPackage(FileInfo newFile) {
            package = new EPPlus4::OfficeOpenXml.ExcelPackage(newFile);
            Workbook = new ExcelWorkbook(package.Workbook);
        }

        public static LicenseContext? LicenseContext { get; set; }

        public ExcelWorkbook Workbook { get; }

        public void Save() => package.Save();

        public void Dispose() => package.Dispose();
    }

    public class ExcelWorkbook {
        internal ExcelWorkbook(EPPlus4::OfficeOpenXml.ExcelWorkbook workbook) {
            Worksheets = new ExcelWorksheets(workbook.Worksheets);
        }

        public ExcelWorksheets Worksheets { get; }
    }

    public class ExcelWorksheets {
        private readonly EPPlus4::OfficeOpenXml.ExcelWorksheets worksheets;

        internal ExcelWorksheets(EPPlus4::OfficeOpenXml.ExcelWorksheets worksheets) {
            this.worksheets = worksheets;
        }

        public ExcelWorksheet Add(string Name) => new ExcelWorksheet(worksheets.Add(Name));
    }

    public class ExcelWorksheet {
        private readonly EPPlus4::OfficeOpenXml.ExcelWorksheet worksheet;

        internal ExcelWorksheet(EPPlus4::OfficeOpenXml.ExcelWorksheet worksheet) {
            this.worksheet = worksheet;
            Cells = new ExcelRange(worksheet.Cells);
        }

        public ExcelRange Cells { get; }

        /// <summary>
        /// Carries only the address text, unlike EPPlus 5, whose ExcelAddressBase also exposes
        /// Start, End and Rows.
        /// </summary>
        public ExcelAddressBase Dimension =>
            worksheet.Dimension == null ? null : new ExcelAddressBase(worksheet.Dimension.Address);
    }

    public class ExcelRange {
        private readonly EPPlus4::OfficeOpenXml.ExcelRange range;

        internal ExcelRange(EPPlus4::OfficeOpenXml.ExcelRange range) {
            this.range = range;
        }

        public ExcelRange this[int Row, int Col] => new ExcelRange(range[Row, Col]);

        public ExcelRange this[string Address] => new ExcelRange(range[Address]);

        /// <summary>
        /// Write-only here, unlike EPPlus 5, where Value can also be read.
        /// </summary>
        public object Value {
            set => range.Value = value;
        }

        public void AutoFitColumns() => range.AutoFitColumns();
    }

    public class ExcelAddressBase {
        internal ExcelAddressBase(string address) {
            Address = address;
        }

        public string Address { get; }
    }
}
