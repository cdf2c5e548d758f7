// Stand-in for what Mono's SerialPort lacks: it declares DataReceived and never raises it.
// The launcher runs a program's own Main, from the exe given to it, while a background thread
// raises DataReceived for each open SerialPort of the open forms once bytes have arrived and
// stopped arriving, so that each event holds one whole frame.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Launcher {
    public static class SerialEvents {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        private static readonly MethodInfo OnDataReceived = typeof(SerialPort).GetMethod("OnDataReceived",
            Hidden, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);

        private static readonly ConstructorInfo NewEventArgs = typeof(SerialDataReceivedEventArgs)
            .GetConstructor(Hidden, null, new[] { typeof(SerialData) }, null);

        private static readonly Thread Poller = new Thread(Run) { IsBackground = true, Name = "DataReceived" };

        /// <summary>Starts the background thread once; later calls do nothing.</summary>
        public static void Start() {
            lock (Poller) {
                if (Poller.ThreadState.HasFlag(ThreadState.Unstarted)) Poller.Start();
            }
        }

        private static void Run() {
            var counted = new Dictionary<SerialPort, int>();
            while (true) {
                Thread.Sleep(10);
                foreach (var port in OpenPorts()) {
                    counted.TryGetValue(port, out var before);
                    int now;
                    try {
                        now = port.BytesToRead;
                    }
                    catch (InvalidOperationException) {
                        continue; // closed since it was listed
                    }

                    counted[port] = now;
                    if (now > 0 && now == before) {
                        counted[port] = 0;
                        var args = NewEventArgs.Invoke(new object[] { SerialData.Chars });
                        OnDataReceived.Invoke(port, new[] { args });
                    }
                }
            }
        }

        private static IEnumerable<SerialPort> OpenPorts() {
            Form[] forms;
            try {
                forms = Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException) {
                // The UI thread opened or closed a form while the list was read; try next time.
                return new SerialPort[0];
            }

            return forms.SelectMany(form => form.GetType().GetFields(Hidden | BindingFlags.Public)
                    .Where(field => field.FieldType == typeof(SerialPort))
                    .Select(field => (SerialPort)field.GetValue(form)))
                .Where(port => port != null && port.IsOpen);
        }
    }

    internal static class Program {
        [STAThread]
        private static void Main(string[] args) {
            var program = Assembly.LoadFrom(args[0]);
            SerialEvents.Start();
            program.EntryPoint.Invoke(null, null);
        }
    }
}
