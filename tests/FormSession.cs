// Test helper: starts a part as its Program does, on a UI thread of its own, with /dev/ttyUSB0 the
// near end of a socat pty pair whose far end the test reads and writes; DataReceived is raised by
// the launcher of stubs/. It also reads and answers the message boxes and save dialogs.
extern alias Part001;
extern alias Part002;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Launcher;
using Xunit;
using CRC8Checker = Part001::TORRERIX.CRC8Checker;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORRERIX.Tests {
    public sealed class Texts {
        public Type FormType;
        public string Title, Connect, Disconnect, NoPort, BadCrc, BadLength, ConnectFirst, NoData, OpenNow;
    }

    public sealed class FormSession : IDisposable {
        public const string PortName = "/dev/ttyUSB0";
        private const string FarEnd = "/tmp/torrerix-tester";
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        public static readonly Dictionary<string, Texts> Parts = new Dictionary<string, Texts> {
            ["001"] = new Texts {
                FormType = typeof(Part001::TORRERIX.Form), Title = "Handheld Circuit Resistance Tester",
                Connect = "Connect", Disconnect = "Disconnect", NoPort = "Serial port not found.",
                BadCrc = "Data validation results are incorrect", BadLength = "Data exception",
                ConnectFirst = "Please connect first！", NoData = "No data can be exported！",
                OpenNow = "Export succeeded, whether to open immediately？"
            },
            ["002"] = new Texts {
                FormType = typeof(Part002::TORRERIX.Form), Title = "手持式回路电阻测试仪",
                Connect = "连接", Disconnect = "断开", NoPort = "找不到串口.", BadCrc = "CRC检验出错",
                BadLength = "解析数据异常", ConnectFirst = "请先连接！", NoData = "暂无数据！",
                OpenNow = "导出成功，是否立即打开？"
            }
        };

        public readonly Texts Texts;
        public readonly Form Form;
        private readonly Thread ui;
        private Process socat;
        private SerialPort farEnd;

        public FormSession(string part, bool withPort = true) {
            Texts = Parts[part];
            if (withPort) PlugIn();
            SerialEvents.Start();
            ui = new Thread(() => Texts.FormType.Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Form = (Form)WaitForForm(form => form.GetType() == Texts.FormType);
            WaitUntil(() => Form.Visible);
        }

        /// <summary>Makes the pty pair, with /dev/ttyUSB0 for the form, and opens its far end.</summary>
        public void PlugIn() {
            socat = Process.Start("socat", $"pty,raw,echo=0,link={PortName} pty,raw,echo=0,link={FarEnd}");
            while (!File.Exists(PortName) || !File.Exists(FarEnd)) Thread.Sleep(20);
            farEnd = new SerialPort(FarEnd, 115200) { ReadTimeout = 5000 };
            farEnd.Open();
        }

        public static byte[] WithCrc(params byte[] frame) =>
            frame.Concat(new[] { CRC8Checker.getCRC8(frame) }).ToArray();

        /// <summary>Writes one frame from the tester, its CRC added, and gives the form time to take it.</summary>
        public void Send(params byte[] frame) => SendRaw(WithCrc(frame));

        public void SendRaw(byte[] bytes) {
            farEnd.Write(bytes, 0, bytes.Length);
            Thread.Sleep(80);
        }

        /// <summary>Reads the next frame the form sent, by its length byte.</summary>
        public byte[] Receive() {
            var frame = new byte[2];
            ReadFully(frame, 0);
            Array.Resize(ref frame, frame[1]);
            ReadFully(frame, 2);
            return frame;
        }

        private void ReadFully(byte[] buffer, int offset) {
            while (offset < buffer.Length) offset += farEnd.Read(buffer, offset, buffer.Length - offset);
        }

        public void Expect(params byte[] frame) => Assert.Equal(WithCrc(frame), Receive());

        public static byte[] Counts(int used) {
            var remaining = 1000 - used;
            return new byte[] {
                0xFF, 0x0F, 0x16, 0, 0, 0, 0, 0, (byte)(used >> 8), (byte)used,
                (byte)(remaining >> 8), (byte)remaining, 0x03, 0xE8
            };
        }

        public static byte[] Record(int index, int unit = 1, float raw = 12345f, int gear = 100,
            int duration = 10, float current = 100.2f, int minute = 7) {
            var bytes = new List<byte> { 0xFF, 0x20, 0x10 };
            foreach (var value in new[] { index, gear, duration }) bytes.AddRange(new[] { (byte)(value >> 8), (byte)value });
            bytes.AddRange(new[] { (byte)unit, (byte)(unit >> 8) });
            bytes.AddRange(BitConverter.GetBytes(current));
            bytes.AddRange(BitConverter.GetBytes(raw));
            foreach (var value in new[] { 2024, 1, 5, 9, minute }) bytes.AddRange(new[] { (byte)(value >> 8), (byte)value });
            bytes.AddRange(new byte[2]);
            return bytes.ToArray();
        }

        /// <summary>Connects as the tester would and hands over the records; counts say how many it holds.</summary>
        public void Connect(int used, IEnumerable<byte[]> records) {
            Click("ConnectionButton");
            Expect(0xFF, 0x05, 0x01, 0x02);
            Send(0xFF, 0x04, 0x01);
            Expect(0xFF, 0x06, 0x16, 0x55, 0xAA);
            Send(Counts(used));
            Expect(0xFF, 0x04, 0x10);
            SendRecords(records);
        }

        /// <summary>Sends record frames and waits until the form has taken them all.</summary>
        public void SendRecords(IEnumerable<byte[]> records) {
            var expected = Index;
            foreach (var record in records) {
                Send(record);
                expected++;
            }

            WaitUntil(() => Index == expected);
        }

        /// <summary>The form's count of record frames taken since the last reset.</summary>
        public int Index => (int)Form.GetType().GetField("index").GetValue(Form);

        public void Connect(int count) =>
            Connect(count, Enumerable.Range(1, count).Select(index => Record(index)));

        public T Ui<T>(Func<T> read) => (T)Form.Invoke(read);

        public Control Find(string name) => Ui(() => Form.Controls.Find(name, true)[0]);

        public string Text(string name) => Ui(() => Find(name).Text);

        public object Field(string name) => Ui(() => Form.GetType().GetField(name, Hidden).GetValue(Form));

        /// <summary>Calls one of the form's methods on its UI thread without waiting for it.</summary>
        public void Call(string method, params object[] args) =>
            Form.BeginInvoke((Action)(() => Form.GetType().GetMethod(method, Hidden | BindingFlags.Public)
                .Invoke(Form, args)));

        public void Click(string button) => Form.BeginInvoke((Action)(() => ((Button)Find(button)).PerformClick()));

        /// <summary>The six cells of a grid row as shown, in the grid's column order.</summary>
        public string[] Row(int row) => Ui(() => ((DataGridView)Find("dataGridView")).Rows[row].Cells
            .Cast<DataGridViewCell>().Select(cell => cell.Value?.ToString()).ToArray());

        public static string[] Zeros => Enumerable.Repeat("0", 6).ToArray();

        public void WaitUntil(Func<bool> condition) => Wait(() => Ui(condition));

        /// <summary>Waits for a message box, answers it No, waits for its ShowDialog to return and gives back its text.</summary>
        public string Message() {
            var box = WaitForForm(form => form.GetType().Name == "MessageBoxForm");
            var text = (string)box.GetType().GetField("msgbox_text", Hidden).GetValue(box);
            box.BeginInvoke((Action)(() => box.DialogResult = DialogResult.No));
            Wait(() => !box.Modal); // ShowDialog has returned, not only the window gone
            return text;
        }

        /// <summary>Waits for a save dialog and saves under the given path.</summary>
        public void SaveAs(string path) {
            var dialog = WaitForForm(form => form.GetType().Name == "DialogForm");
            dialog.BeginInvoke((Action)(() => {
                var owner = dialog.GetType().GetField("owner", Hidden).GetValue(dialog);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Hidden).GetValue(owner)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Hidden).GetValue(owner)).PerformClick();
            }));
            Wait(() => !dialog.Modal);
        }

        private static Form[] Forms() {
            while (true) {
                try {
                    return Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException) {
                    // A form opened or closed while the list was read.
                }
            }
        }

        private static Form WaitForForm(Func<Form, bool> match) {
            Form found = null;
            Wait(() => (found = Forms().FirstOrDefault(form => match(form) && form.IsHandleCreated)) != null);
            return found;
        }

        private static void Wait(Func<bool> condition) {
            var watch = Stopwatch.StartNew();
            while (!condition()) {
                Assert.True(watch.Elapsed.TotalSeconds < 5, "timed out");
                Thread.Sleep(20);
            }
        }

        public void Dispose() {
            Control.CheckForIllegalCrossThreadCalls = false;
            foreach (var form in Forms().Reverse()) form.Invoke((Action)form.Close);
            ui.Join(5000);
            farEnd?.Close();
            if (socat == null) return;
            socat.Kill();
            socat.WaitForExit();
            File.Delete(PortName);
            File.Delete(FarEnd);
        }
    }
}
