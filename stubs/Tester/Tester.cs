// Stand-in for the handheld loop-resistance tester, at the far end of a pty pair whose other end
// the form opens. It keeps the records of a CSV file (a line a record: index, gear, duration,
// unit code, current, raw resistance, year, month, day, hour, minute), a capacity of 1000, and
// answers the form's frames as the tester's serial protocol says.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using TORRERIX;

namespace Tester {
    internal static class Program {
        private const int Capacity = 1000;

        private static void Main(string[] args) {
            var records = File.ReadAllLines(args[1]).Where(line => line.Trim().Length > 0)
                .Select(line => line.Split(',').Select(value => value.Trim()).ToArray()).ToList();
            var port = new SerialPort(args[0], 115200);
            port.Open();
            var pending = new List<byte>();
            var buffer = new byte[256];
            while (true) {
                var count = port.Read(buffer, 0, buffer.Length);
                pending.AddRange(buffer.Take(count));
                // A frame starts with 0xFF and its second byte is its whole length.
                while (pending.Count > 1 && (pending[0] != 0xFF || pending[1] < 4)) pending.RemoveAt(0);
                while (pending.Count > 1 && pending.Count >= pending[1]) {
                    var frame = pending.Take(pending[1]).ToArray();
                    pending.RemoveRange(0, frame.Length);
                    if (CRC8Checker.CheckCRC8(frame)) Answer(port, frame[2], records);
                }
            }
        }

        private static void Answer(SerialPort port, byte command, List<string[]> records) {
            switch (command) {
                case 0x01:
                case 0xF1:
                    Send(port, Frame(command));
                    break;
                case 0x16:
                    Send(port, Frame(command, new byte[5], BigEndian(records.Count),
                        BigEndian(Capacity - records.Count), BigEndian(Capacity)));
                    break;
                case 0x10:
                    foreach (var record in records.ToArray()) {
                        Thread.Sleep(50);
                        Send(port, Frame(command, RecordBytes(record)));
                    }
                    break;
                case 0x11:
                    records.Clear();
                    break;
            }
        }

        private static byte[] RecordBytes(string[] fields) {
            int Field(int i) => int.Parse(fields[i], CultureInfo.InvariantCulture);
            float Float(int i) => float.Parse(fields[i], CultureInfo.InvariantCulture);
            return BigEndian(Field(0)).Concat(BigEndian(Field(1))).Concat(BigEndian(Field(2)))
                .Concat(BitConverter.GetBytes((ushort)Field(3)))
                .Concat(BitConverter.GetBytes(Float(4))).Concat(BitConverter.GetBytes(Float(5)))
                .Concat(Enumerable.Range(6, 5).SelectMany(i => BigEndian(Field(i))))
                .Concat(new byte[2]).ToArray();
        }

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 8), (byte)value };

        private static byte[] Frame(byte command, params byte[][] data) {
            var body = new byte[] { 0xFF, 0, command }.Concat(data.SelectMany(part => part)).ToList();
            body[1] = (byte)(body.Count + 1);
            body.Add(CRC8Checker.getCRC8(body.ToArray()));
            return body.ToArray();
        }

        private static void Send(SerialPort port, byte[] frame) => port.Write(frame, 0, frame.Length);
    }
}
