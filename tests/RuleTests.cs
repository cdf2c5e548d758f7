/*
 * Tests the rules beneath the jobs of the program reached through the Part001 alias: the CRC-8
 * check, byte and scale conversions, unit-coded resistance text, refusal of malformed frames, page
 * counting and paging, and buttons that need a connection. The two Facts call the static helpers
 * directly. Each Theory runs once for every entry in JobTests.Parts, inside a FormSession that is
 * disposed when the test ends. Frames and clicks that expect data come only after Connect.
 */
extern alias Part001;

using System;
using System.Linq;
using System.Text;
using Part001::TORRERIX;
using Xunit;

namespace TORRERIX.Tests {
    /// <summary>The rules under the jobs: checks, conversions, branches and error paths.</summary>
    public class RuleTests {
        public static TheoryData<string> Parts => JobTests.Parts;

        [Fact]
        public void Crc8IsPlainCrc8WithPolynomial7() {
            // "123456789" is the standard check input, and 0xF4 is the known check value for CRC-8
            // with polynomial 0x07 and initial value 0.
            Assert.Equal(0xF4, CRC8Checker.getCRC8(Encoding.ASCII.GetBytes("123456789")));
            var frame = FormSession.WithCrc(0xFF, 0x04, 0x01);
            Assert.True(CRC8Checker.CheckCRC8(frame));
            // WithCrc appends a matching CRC, so changing one payload byte afterwards must fail
            // the check.
            frame[2] = 0x02;
            Assert.False(CRC8Checker.CheckCRC8(frame));
            // An empty frame is refused rather than treated as a valid zero-length frame.
            Assert.False(CRC8Checker.CheckCRC8(new byte[0]));
        }

        [Fact]
        public void ConversionsReadTheirByteOrdersAndScales() {
            // 0x2C, 0x01 gives 300 = 0x012C, so the first argument is the low byte.
            Assert.Equal(300, DataConversionUtil.bytesToHexAndToDecimal(0x2C, 0x01));
            // Reading starts at offset 1, so 0x01, 0x00 is read little-endian as 1 and the leading
            // 0xFF is ignored.
            Assert.Equal(1, DataConversionUtil.BytesToUInt16LittleEndian(new byte[] { 0xFF, 0x01, 0x00 }, 1));
            Assert.Equal(100.5f, DataConversionUtil.byteToFloat(BitConverter.GetBytes(100.5f)));
            // The raw float 12345 scaled by a thousandth gives 12.345, and 2500000 scaled by a
            // millionth gives 2.5.
            Assert.Equal(12.345f, DataConversionUtil.byteToFloatThousandth(BitConverter.GetBytes(12345f)));
            Assert.Equal(2.5f, DataConversionUtil.byteToFloatMillionth(BitConverter.GetBytes(2500000f)));
        }

        [Theory, MemberData(nameof(Parts))]
        public void UnitCodeChoosesTheResistanceScale(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(3, new[] {
                    FormSession.Record(1, unit: 1, raw: 12345f), FormSession.Record(2, unit: 2, raw: 2500000f),
                    FormSession.Record(3, unit: 3, raw: 2500000f)
                });
                // Column 5 shows unit 1 as thousandths in uΩ and unit 2 as millionths in mΩ, while
                // code 3 falls back to "0.000".
                Assert.Equal(new[] { "12.345uΩ", "2.5mΩ", "0.000" }, Enumerable.Range(0, 3).Select(row => session.Row(row)[5]));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void FramesWithABadCrcOrLengthAreRefused(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(0);
                var record = FormSession.WithCrc(FormSession.Record(1));
                // The byte is flipped after the CRC is added, so the frame keeps its length but
                // fails its CRC.
                record[31] ^= 0xFF;
                session.SendRaw(record);
                Assert.Equal(session.Texts.BadCrc, session.Message());
                // A frame is as long as its byte 1 says: these say 21 and 14.
                session.Send(FormSession.Record(1).Take(20).Select((value, at) => at == 1 ? (byte)21 : value).ToArray());
                Assert.Equal(session.Texts.BadLength, session.Message());
                session.Send(FormSession.Counts(5).Take(13).Select((value, at) => at == 1 ? (byte)14 : value).ToArray());
                Assert.Equal(session.Texts.BadLength, session.Message());
                // After refused frames no row is filled and the used count stays 0.
                Assert.Null(session.Row(0)[0]);
                Assert.Equal("0", session.Text("UsedValueLabel"));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void PageCountRoundsUpAndPagingStopsAtBothEnds(string part) {
            using (var session = new FormSession(part)) {
                session.Connect(0);
                session.WaitUntil(() => session.Text("nowPageValue") == "1/1");
                // The page count rounds up: 23 used records give 3 pages and 10 give 1, and going
                // back to 23 shows that the count can grow again.
                foreach (var (used, pages) in new[] { (23, "1/3"), (10, "1/1"), (23, "1/3") }) {
                    session.Send(FormSession.Counts(used));
                    session.Expect(0xFF, 0x04, 0x10);
                    session.WaitUntil(() => session.Text("nowPageValue") == pages);
                }

                session.SendRecords(Enumerable.Range(1, 23).Select(index => FormSession.Record(index)));
                // Previous on the first page and Next on the last page leave the page unchanged.
                session.Click("PreviousButton");
                session.Click("LastButton");
                session.WaitUntil(() => session.Text("nowPageValue") == "3/3");
                session.Click("NextButton");
                session.Click("FirstButton");
                session.WaitUntil(() => session.Text("nowPageValue") == "1/3");
                // Returning to the first page shows record 1 again in the top row.
                Assert.Equal("1", session.Row(0)[0]);
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ButtonsAskForAConnectionAndExportForRecords(string part) {
            using (var session = new FormSession(part)) {
                foreach (var button in new[] { "ExportData", "ClearButton", "ResetButton" }) {
                    // Before Connect, every one of these buttons shows the ConnectFirst message
                    // instead of acting.
                    session.Click(button);
                    Assert.Equal(session.Texts.ConnectFirst, session.Message());
                }

                session.Connect(0);
                session.Click("ExportData");
                // Connected but with no records received, Export reports NoData.
                Assert.Equal(session.Texts.NoData, session.Message());
            }
        }
    }
}
