/*
 * Runs every job of the main form once for each program folder, each test inside a FormSession
 * that is disposed when the test ends. A test clicks buttons or calls form methods, then checks
 * the frames the form writes to the serial port, the text of labels and grid cells, and the files
 * it saves. A reply is fed only after the frame that asks for it has been expected, keeping the
 * exchange in the order the form follows. Saved workbooks are read back with EPPlus 4 directly
 * rather than through the EPPlus 5 surface the forms use.
 */
extern alias EPPlus4;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace TORRERIX.Tests {
    /// <summary>One test a job of the forms, run in each part.</summary>
    public class JobTests {
        /// <summary>
        /// Each theory runs twice, once for the 001 folder and once for the 002 folder; the
        /// property builds a new TheoryData on every read.
        /// </summary>
        public static TheoryData<string> Parts => new TheoryData<string> { "001", "002" };

        /// <summary>
        /// The six cells expected for record 1, in column order; the time has no zero padding and
        /// the resistance keeps its unit text, and both must reach the grid and the exports
        /// unchanged.
        /// </summary>
        public static readonly string[] FirstRecord = { "1", "2024-1-5 9:7", "100", "10", "100.2", "12.345uΩ" };

        [Theory, MemberData(nameof(Parts))]
        public void StartShowsTenEmptyRowsAndSelectsTheFirstPort(string part) {
            using (var session = new FormSession(part)) {
                Assert.Equal(session.Texts.Title, session.Ui(() => session.Form.Text));
                var ports = (ComboBox)session.Find("comports");
                Assert.Equal(new object[] { FormSession.PortName }, session.Ui(() => ports.Items.Cast<object>().ToArray()));
                // With exactly one port present, it is the only item listed and it is already
                // selected.
                Assert.Equal(0, session.Ui(() => ports.SelectedIndex));
                Assert.Equal(10, session.Ui(() => ((DataGridView)session.Find("dataGridView")).Rows.Count));
                // Before any data arrives, all ten rows exist but every cell is null; rows emptied
                // later by Clear, Refresh or paging hold FormSession.Zeros instead, so the two
                // states differ.
                Assert.All(Enumerable.Range(0, 10), row => Assert.All(session.Row(row), Assert.Null));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ConnectWithoutAnyPortSaysSo(string part) {
            // With withPort false, no port is listed, and clicking Connect must show the no-port
            // message text.
            using (var session = new FormSession(part, withPort: false)) {
                session.Click("ConnectionButton");
                Assert.Equal(session.Texts.NoPort, session.Message());
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ConnectOpensThePortAndAsksForTheCounts(string part) {
            using (var session = new FormSession(part)) {
                session.Click("ConnectionButton");
                // The order checked here is: write FF 05 01 02, receive FF 04 01, switch the
                // button to the disconnect text, then write FF 06 16 55 AA.
                session.Expect(0xFF, 0x05, 0x01, 0x02);
                session.Send(0xFF, 0x04, 0x01);
                session.WaitUntil(() => session.Text("ConnectionButton") == session.Texts.Disconnect);
                session.Expect(0xFF, 0x06, 0x16, 0x55, 0xAA);
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void CountsSetTheLabelsAndThePagesThenAskForTheRecords(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(13, new byte[0][]);
                // With 13 used records the labels read 13 used, 1000 - 13 = 987 left and 1000
                // total, and the page count is ceil(13 / 10) = 2, giving 1/2.
                Assert.Equal(new[] { "13", "987", "1000", "1/2" },
                    new[] { "UsedValueLabel", "LeftValueLabel", "TotalValueLabel", "nowPageValue" }.Select(session.Text));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void RecordsFillTheFirstTenRows(string part) {
            using (var session = new FormSession(part)) {
                // Record 300 uses odd values so that formatting is checked: a current of 99.96
                // must show as 100.0, rounded to one decimal, and minute 59 must appear as it is.
                var odd = FormSession.Record(300, gear: 1000, duration: 261, current: 99.96f, minute: 59);
                // Eleven records are announced, so the eleventh, record 300, is the only one on
                // page 2.
                session.Connect(11, new byte[0][]);
                // Two frames in one event, then one frame split over two events.
                session.SendRaw(FormSession.WithCrc(FormSession.Record(1)).Concat(FormSession.WithCrc(FormSession.Record(2))).ToArray());
                var third = FormSession.WithCrc(FormSession.Record(3));
                // Cutting at byte 16 leaves a partial frame, which the form must hold and join
                // with the next event's bytes rather than drop or parse early.
                session.SendRaw(third.Take(16).ToArray());
                session.SendRaw(third.Skip(16).ToArray());
                // Waiting for Index 3 confirms that both frames of the joined pair and the split
                // frame were taken in.
                session.WaitUntil(() => session.Index == 3);
                Control.CheckForIllegalCrossThreadCalls = true; // the grid touched off its UI thread throws
                // The flag set above is static, so from here on every grid write in this process
                // must be marshalled to the UI thread, including the writes for these eight
                // records.
                session.SendRecords(Enumerable.Range(4, 7).Select(index => FormSession.Record(index)).Concat(new[] { odd }));
                Assert.Equal(FirstRecord, session.Row(0));
                Assert.Equal("10", session.Row(9)[0]);
                session.Click("NextButton");
                // After NextButton, record 300 is the first row of page 2.
                session.WaitUntil(() => session.Row(0)[0] == "300");
                Assert.Equal(new[] { "300", "2024-1-5 9:59", "1000", "261", "100.0", "12.345uΩ" }, session.Row(0));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void DisconnectSendsTheStopFrameAndClosesOnTheReply(string part) {
            using (var session = new FormSession(part)) {
                // No records are announced, so this test covers only the disconnect exchange.
                session.Connect(0);
                session.Click("ConnectionButton");
                session.Expect(0xFF, 0x04, 0xF1);
                // Writing FF 04 F1 does not close the port; it stays open until the device echoes
                // the same frame, and then the button text returns to the connect text.
                Assert.True(((System.IO.Ports.SerialPort)session.Field("serialPort1")).IsOpen);
                session.Send(0xFF, 0x04, 0xF1);
                session.WaitUntil(() => session.Text("ConnectionButton") == session.Texts.Connect);
                Assert.False(((System.IO.Ports.SerialPort)session.Field("serialPort1")).IsOpen);
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void PagingShowsTenRecordsAPage(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(23);
                // 23 records make three pages, 1-10, 11-20 and 21-23, so each button's expected
                // first row is the first index of the page it lands on.
                foreach (var (button, page, first) in new[] {
                             ("NextButton", "2/3", "11"), ("LastButton", "3/3", "21"),
                             ("PreviousButton", "2/3", "11"), ("FirstButton", "1/3", "1")
                         }) {
                    session.Click(button);
                    session.WaitUntil(() => session.Text("nowPageValue") == page);
                    Assert.Equal(first, session.Row(0)[0]);
                }

                session.Click("LastButton");
                session.WaitUntil(() => session.Text("nowPageValue") == "3/3");
                Assert.Equal("23", session.Row(2)[0]);
                // The last page holds only records 21 to 23, so row 2 is record 23 and row 3 holds
                // zeros rather than rows left over from page 2.
                Assert.Equal(FormSession.Zeros, session.Row(3));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ExportWritesAWorkbookWithAHeaderAndARowARecord(string part) {
            // The path has no extension; the save dialog's default type adds .xlsx, so the name is
            // extended after SaveAs to find the saved file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (var session = new FormSession(part)) {
                session.Connect(13);
                session.Click("ExportData");
                session.SaveAs(path); // the default type names it .xlsx
                path += ".xlsx";
                // The OpenNow text must be the message shown once the workbook is saved.
                Assert.Equal(session.Texts.OpenNow, session.Message());
            }

            using (var package = new EPPlus4::OfficeOpenXml.ExcelPackage(new FileInfo(path))) {
                // EPPlus 4 numbers worksheets, rows and columns from 1, so this is the first sheet
                // and the header sits in row 1.
                var sheet = package.Workbook.Worksheets[1];
                string[] Row(int row) => Enumerable.Range(1, 6).Select(column => sheet.Cells[row, column].Text).ToArray();
                Assert.Equal(new[] { "ID", "TestTime", "Gear(A)", "Duration(S)", "CurrentValue(A)", "ResistanceValue" }, Row(1));
                Assert.Equal(FirstRecord, Row(2));
                // Thirteen records follow the header, so record 13 is row 14 and the used range
                // ends there, with no extra rows written.
                Assert.Equal("13", Row(14)[0]);
                Assert.Equal(14, sheet.Dimension.End.Row);
            }

            File.Delete(path);
        }

        [Theory, MemberData(nameof(Parts))]
        public void ClearRecordsZeroesTheGridAndAsksForTheCountsASecondLater(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(3);
                session.Click("ClearButton");
                // Clear writes FF 06 11 DE 00 and zeroes all ten rows before any reply is sent.
                session.Expect(0xFF, 0x06, 0x11, 0xDE, 0x00);
                var watch = Stopwatch.StartNew();
                Assert.All(Enumerable.Range(0, 10), row => Assert.Equal(FormSession.Zeros, session.Row(row)));
                session.Expect(0xFF, 0x06, 0x16, 0x55, 0xAA);
                // The next FF 06 16 55 AA must come 0.8 to 3 seconds after the clear frame, a wide
                // window around a delay of about one second.
                Assert.InRange(watch.ElapsedMilliseconds, 800, 3000);
                session.Send(FormSession.Counts(1));
                // After a counts reply of 1, the form must ask for records with FF 04 10.
                session.Expect(0xFF, 0x04, 0x10);
                session.SendRecords(new[] { FormSession.Record(21) });
                Assert.Equal("21", session.Row(0)[0]);
                // Only the new record is kept; the three held before the clear must be gone from
                // the records field.
                Assert.Equal(1, session.Ui(() => ((System.Collections.ICollection)session.Field("records")).Count));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void RefreshReadsTheRecordsAgainFromRowZero(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(12);
                session.Click("ResetButton");
                // Refresh writes FF 06 16 55 AA and sets the grid to zeros at once.
                session.Expect(0xFF, 0x06, 0x16, 0x55, 0xAA);
                Assert.Equal(FormSession.Zeros, session.Row(0));
                session.Send(FormSession.Counts(2));
                session.Expect(0xFF, 0x04, 0x10);
                session.SendRecords(new[] { FormSession.Record(21), FormSession.Record(22) });
                // The new records start again at row 0 instead of following the 12 held before,
                // and the records field ends with exactly 2.
                Assert.Equal(new[] { "21", "22" }, new[] { session.Row(0)[0], session.Row(1)[0] });
                Assert.Equal(FormSession.Zeros, session.Row(2));
                Assert.Equal(2, session.Ui(() => ((System.Collections.ICollection)session.Field("records")).Count));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void DeviceChangeRebuildsThePortList(string part) {
            using (var session = new FormSession(part, withPort: false)) {
                // WndProc is protected, so the test calls it through reflection with a message
                // built on the form's own handle and the given wParam.
                void DeviceChange(int change) => session.Ui(() => session.Form.GetType().GetMethod("WndProc",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(session.Form, new object[] { Message.Create(session.Form.Handle, 0x219, (IntPtr)change, IntPtr.Zero) }));
                // The form started with no port, so the one-item list checked below must come from
                // the rebuild on the device-change message.
                session.PlugIn();
                DeviceChange(0x8000);
                var ports = (ComboBox)session.Find("comports");
                Assert.Equal(new object[] { FormSession.PortName }, session.Ui(() => ports.Items.Cast<object>().ToArray()));
                session.Click("ConnectionButton");
                session.Expect(0xFF, 0x05, 0x01, 0x02);
                session.Send(0xFF, 0x04, 0x01);
                session.Expect(0xFF, 0x06, 0x16, 0x55, 0xAA);
                DeviceChange(0x8004); // removed while open: the port is closed
                Assert.False(((System.IO.Ports.SerialPort)session.Field("serialPort1")).IsOpen);
                // Closing on removal also resets the button to the connect text, as a normal
                // disconnect does.
                Assert.Equal(session.Texts.Connect, session.Text("ConnectionButton"));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ExportDataToExcelWritesTabSeparatedGb2312(string part) {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            using (var session = new FormSession(part)) {
                session.Connect(1);
                // The method is called directly by name with the argument export, without going
                // through any button.
                session.Call("ExportDataToExcel", "export");
                session.SaveAs(path);
                Assert.Equal(session.Texts.OpenNow, session.Message());
            }

            var gb2312 = Encoding.GetEncoding("gb2312");
            var text = "ID\tTestTime\tGear(A)\tDuration(S)\tCurrentValue(A)\tResistanceValue\t" + Environment.NewLine +
                       "1\t2024-1-5 9:7\t100\t10\t100.2\t12.345uΩ\t" + Environment.NewLine;
            // The file is compared byte for byte: every line, the header included, ends with a tab
            // before Environment.NewLine, and the text is encoded as GB2312.
            Assert.Equal(gb2312.GetBytes(text), File.ReadAllBytes(path));
            File.Delete(path);
        }

        [Theory, MemberData(nameof(Parts))]
        public void BytesToHexStringJoinsUpperCaseHex(string part) {
            // The method is looked up by name on the part's form type and invoked with a null
            // target, so it must stay public and static.
            var hex = FormSession.Parts[part].FormType.GetMethod("BytesToHexString")
                .Invoke(null, new object[] { new byte[] { 0x0A, 0xFF }, "-" });
            // Each byte becomes two upper-case hex digits, so 0x0A gives 0A rather than A, and the
            // separator goes only between bytes.
            Assert.Equal("0A-FF", hex);
        }
    }
}
