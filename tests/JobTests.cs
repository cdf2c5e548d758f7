using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORRERIX.Tests {
    public class JobTests {
        public static TheoryData<string> Parts => new TheoryData<string> { "001", "002" };

        [Theory, MemberData(nameof(Parts))]
        public void StartShowsTenEmptyRowsAndSelectsTheFirstPort(string part) {
            using (var session = new FormSession(part)) {
                Assert.Equal(session.Texts.Title, session.Ui(() => session.Form.Text));
                var ports = (ComboBox)session.Find("comports");
                Assert.Equal(new object[] { FormSession.PortName }, session.Ui(() => ports.Items.Cast<object>().ToArray()));
                Assert.Equal(0, session.Ui(() => ports.SelectedIndex));
                Assert.Equal(10, session.Ui(() => ((DataGridView)session.Find("dataGridView")).Rows.Count));
                Assert.All(Enumerable.Range(0, 10), row => Assert.All(session.Row(row), Assert.Null));
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ConnectWithoutAnyPortSaysSo(string part) {
            using (var session = new FormSession(part, withPort: false)) {
                session.Click("ConnectionButton");
                Assert.Equal(session.Texts.NoPort, session.Message());
            }
        }

        [Theory, MemberData(nameof(Parts))]
        public void ConnectOpensThePortAndAsksForTheCounts(string part) {
            using (var session = new FormSession(part)) {
                session.Click("ConnectionButton");
                session.Expect(0xFF, 0x05, 0x01, 0x02);
                session.Send(0xFF, 0x04, 0x01);
                session.WaitUntil(() => session.Text("ConnectionButton") == session.Texts.Disconnect);
                session.Expect(0xFF, 0x06, 0x16, 0x55, 0xAA);
            }
        }
    }
}
