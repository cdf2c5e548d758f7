/*
 * Runs a serial-port client for a handheld tester. It lists the ports, opens one, exchanges framed
 * commands and shows the device's test records in a ten-row grid with paging, counters and export.
 * Every frame, sent or received, starts with 0xFF, carries its own total length in byte 1 and a
 * command in byte 2, and ends with a CRC8 byte. A CONNECTION_MCU reply makes the form send a
 * status request, the status reply fills the counters and sends a test-data request, and each
 * test-data frame is decoded into a RecordData kept in records. The receive buffer is filled on
 * the port's worker thread, while records and index are written inside Invoke on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using OfficeOpenXml;

namespace TORRERIX {
    /// <summary>
    /// 便携式回路电阻测试仪上位机
    /// </summary>
    public partial class Form : System.Windows.Forms.Form {
        /// <summary>
        /// Holds the result of the last port scan. Connect refuses to open anything while it is
        /// false; Load and every device-change message refresh it.
        /// </summary>
        private bool HavePort;// 默认是没有串口插入
        /// <summary>
        /// The Windows device-change message and the two wParam codes handled in WndProc; any other
        /// code only triggers the rescan.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        /// <summary>
        /// Every decoded test record since the form opened or the last Clear or Refresh, in arrival
        /// order; paging and export read from here.
        /// </summary>
        private List<RecordData> records = new List<RecordData>();
        /// <summary>
        /// Bytes read from the port but not yet parsed. A partial frame stays here until the next
        /// event completes it, and Connect empties it before opening.
        /// </summary>
        private List<byte> received = new List<byte>();

        /// <summary>
        /// Counts the test records received since the last clear. Only the first ten go straight
        /// into grid rows 0–9; later ones are reached through paging.
        /// </summary>
        public int index = 0;

        /// <summary>
        /// 上位机初始化
        /// </summary>
        public Form() {
            InitializeComponent();
            //添加10行数据
            for (var i = 0; i < 10; i++) {
                // The grid keeps exactly these ten rows for the whole run, and every method that
                // writes cells indexes rows 0–9 on that basis.
                dataGridView.Rows.Add();
            }
        }

        /// <summary>
        /// Form1_Load初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e) {
            // FindPorts and getAllPort both refill the combo box from the current port names;
            // getAllPort also selects the first name directly.
            HavePort = FindPorts();
            getAllPort();
        }

        /// <summary>
        /// 判断可用串口并自动加载
        /// </summary>
        /// <returns></returns>
        private bool FindPorts() {
            comports.Items.Clear(); //清空原来的内容，以免重复
            comports.Text = string.Empty;
            //枚举所有的可用串口
            var havePort = false;
            var ports = SerialPort.GetPortNames();
            comports.Items.AddRange(ports);

            // With ports present, the first is selected only while the box text is empty, which it
            // always is here after the clear above.
            if (comports.Items.Count > 0) {
                havePort = true;
                if (string.IsNullOrEmpty(comports.Text)) {
                    comports.SelectedIndex =
                        0; //默认选择第一个串口
                }
            }
            else {
                comports.Text = string.Empty;
            }

            return havePort;
        }

        /// <summary>
        /// 获取串口
        /// </summary>
        private void getAllPort() {
            // Any exception from listing the ports is shown as a message instead of escaping from
            // Load.
            try {
                comports.Items.Clear();
                comports.Text = string.Empty;
                var ports = SerialPort.GetPortNames();
                if (ports.Length != 0) {
                    comports.Items.AddRange(ports);
                    comports.SelectedItem = ports[0];
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// 串口连接方法
        /// </summary>
        private void Connect() {
            // 判断如果串口没被打开
            if (!HavePort) {
                MessageBox.Show("Serial port not found.", "Error - Port error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else {
                // The same button both starts and stops. A closed port is opened and sent the
                // start frame; an open port is sent the stop frame. The port is closed only when
                // the device answers with 0xF1 or is removed.
                if (!serialPort1.IsOpen)
                {
                    // The name comes from the combo selection and is set only while the port is
                    // closed, because SerialPort rejects a name change on an open port.
                    serialPort1.PortName = comports.SelectedItem.ToString();
                    if (serialPort1.PortName == null && !(serialPort1.PortName.Length > 0))
                    {
                        MessageBox.Show("No serial port selected.", "Error - Port error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else
                    {
                        try
                        {
                            // Bytes left from an earlier session are dropped, so parsing starts
                            // fresh with this session's frames.
                            received.Clear();
                            serialPort1.Open();
                            // Start frame: 0xFF, total length 5, command 0x01 and one payload
                            // byte, followed by the CRC8 of those four bytes, so byte 1 matches
                            // the 5 bytes actually sent.
                            byte[] dataBeforeCRC = new byte[] { 0xff, 0x05, 0x01,0X02};
                            byte crc = CRC8Checker.getCRC8(dataBeforeCRC);
                            byte[] bytes = new byte[] { 0xff, 0x05, 0x01,0X02, crc };
                            // 发送数据帧
                            serialPort1.Write(bytes,0, bytes.Length);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Error - Port error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        }

                    }
                }
                else
                {
                    try
                    {
                        // Stop frame: four bytes in all with command 0xF1 and no payload, so its
                        // length byte is 4.
                        byte[] dataBeforeCRC = new byte[] { 0xff, 0x04, 0xf1 };
                        byte crc = CRC8Checker.getCRC8(dataBeforeCRC);
                        byte[] bytes = new byte[] { 0xff, 0x04, 0xf1, crc };
                        // 发送数据帧
                        serialPort1.Write(bytes, 0, bytes.Length);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error - Port error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    }
                   
                }
            }
        }

        /// <summary>
        /// FORM监听来自硬件的事件
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m) {
            // base.WndProc runs first so the form's normal message handling is kept, and the cases
            // below only add to it.
            base.WndProc(ref m);
            switch (m.Msg) {
                case WM_DEVICECHANGE:
                    // wParam carries the device event code.
                    switch ((int)m.WParam) {
                        case DBT_DEVICEARRIVAL:
                            // On arrival the list is rescanned here only while no port is open;
                            // the rescan after the inner switch still runs in every case.
                            if (!serialPort1.IsOpen) {
                                HavePort = FindPorts();
                            }

                            break;
                        case DBT_DEVICEREMOVECOMPLETE:
                            // Any completed removal closes an open port and resets the button
                            // text, whichever device was removed.
                            if (!"-1".Equals(serialPort1.PortName) && serialPort1.IsOpen) {
                                ConnectionButton.Text = "Connect";
                                ClosePort();
                            }

                            break;
                    }

                    // Every device-change message, whatever its code, ends with a fresh scan, so
                    // HavePort and the list follow the ports present now.
                    HavePort = FindPorts();
                    break;
            }
        }

        /// <summary>
        /// 监听电脑端串口接收数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e) {
            // This runs on a worker thread, so the label and grid updates below go through Invoke.
            // The bytes are gathered until a whole frame, as long as its byte 1 says, has come; a
            // frame split across events is joined, and frames merged in one event are taken one at
            // a time.
            var serialPort = (SerialPort)sender;

            // Only the bytes already buffered are read; serialPort1 is the same object as the
            // sender.
            var length = serialPort1.BytesToRead;
            var bytes = new byte[length];
            try
            {
                serialPort.Read(bytes, 0, length);
                received.AddRange(bytes);
                while (received.Count > 1 && (received[0] != 0xff || received[1] < 4)) received.RemoveAt(0);
                // Returns until the whole frame is present; the finally block still runs but also
                // finds no complete frame.
                if (received.Count < 2 || received.Count < received[1]) return;
                // The frame is cut out before it is checked, so a frame that fails the CRC is
                // discarded instead of blocking the frames behind it.
                bytes = received.GetRange(0, received[1]).ToArray();
                received.RemoveRange(0, bytes.Length);
                var crc8Status = CRC8Checker.CheckCRC8(bytes);
                if (!crc8Status)
                {
                    MessageBox.Show("Data validation results are incorrect");
                    return;
                }
                // Byte 2 is the command; frames with any other command are passed over silently.
                switch (bytes[2])
                {
                    // 开始测试
                    case (byte)BluetoothCommandStatus.CONNECTION_MCU:
                        if (ConnectionButton.InvokeRequired)
                        {
                            ConnectionButton.Invoke((Action)(() => ConnectionButton.Text = "Disconnect"));
                        }
                        else
                        {
                            ConnectionButton.Text = "Disconnect";
                        }
                        // The status request starts the chain: its reply fills the counters and in
                        // turn sends the test-data request.
                        sendReadStatusData();
                        break;
                    // 结束测试
                    case (byte)BluetoothCommandStatus.CONNECTION_APP:
                        if (ConnectionButton.InvokeRequired)
                        {
                            ConnectionButton.Invoke((Action)(() => ConnectionButton.Text = "Connect"));
                        }
                        else
                        {
                            ConnectionButton.Text = "Connect";
                        }
                        // The device's end-of-test reply closes the port from this worker thread;
                        // the combo box is not rescanned here.
                        ClosePort();
                        break;
                    case (byte)BluetoothCommandStatus.RETURNTESTDATA:
                        //判断数据是否合理
                        if (bytes.Length != 32)
                        {
                            MessageBox.Show("Data exception");
                        }
                        else
                        {
                            // Layout of the 32-byte frame: bytes 3–8 hold three big-endian 16-bit
                            // fields (record number, gear, duration); bytes 9–10 hold a unit code;
                            // bytes 11–14 and 15–18 hold the current and the resistance as 4-byte
                            // floats; bytes 19–28 hold five big-endian 16-bit time fields; bytes
                            // 29–31 are not decoded into fields.
                            RecordData recordData = new RecordData();
                            // bytesToHexAndToDecimal takes the low byte first, so bytes[3] is the
                            // high half: 0x00 and 0x0A give record number 10.
                            recordData.index = DataConversionUtil.bytesToHexAndToDecimal(bytes[4], bytes[3]);
                            recordData.gear = DataConversionUtil.bytesToHexAndToDecimal(bytes[6], bytes[5]);
                            recordData.duration = DataConversionUtil.bytesToHexAndToDecimal(bytes[8], bytes[7]);
                            // The unit code is read with BitConverter in the machine's byte order,
                            // unlike the fields around it, which are read high byte first.
                            ushort unitCode = DataConversionUtil.BytesToUInt16LittleEndian(bytes, 9);
                            // The raw resistance float is scaled by the unit code. Code 1 divides
                            // by 1000 and appends uΩ; code 2 divides by 1,000,000 and appends mΩ.
                            // For example, a raw 2500 with code 1 becomes "2.5uΩ". Any other code
                            // stores the text "0.000" with no unit.
                            switch (unitCode)
                            {
                                case 1:
                                    recordData.resistance =
                                    DataConversionUtil.byteToFloatThousandth(new[] { bytes[15], bytes[16], bytes[17],
                                    bytes[18] }).ToString() + "uΩ";
                                    break;
                                case 2:
                                    recordData.resistance =
                                    DataConversionUtil.byteToFloatMillionth(new[] { bytes[15], bytes[16], bytes[17],
                                    bytes[18] }).ToString() + "mΩ";
                                    break;
                                default:
                                    recordData.resistance = "0.000";
                                    break;
                            }
                            
                            // The current is stored unscaled. It is formatted to one decimal for
                            // the grid and the Excel export, while the text export writes it in
                            // full.
                            recordData.current =
                            DataConversionUtil.byteToFloat(new[]
                            { bytes[11], bytes[12], bytes[13],
                            bytes[14] });
                            var year = DataConversionUtil.bytesToHexAndToDecimal(bytes[20],
                            bytes[19]);
                            var month = DataConversionUtil.bytesToHexAndToDecimal(bytes[22],
                            bytes[21]);
                            var day = DataConversionUtil.bytesToHexAndToDecimal(bytes[24],
                            bytes[23]);
                            var hour = DataConversionUtil.bytesToHexAndToDecimal(bytes[26],
                            bytes[25]);
                            var minute = DataConversionUtil.bytesToHexAndToDecimal(bytes[28],
                            bytes[27]);

                            // The fields are joined without zero padding, so hour 9 and minute 5
                            // read "9:5".
                            recordData.testTime = year + "-" + month + "-" + day + " " +
                            hour + ":" +
                            minute;
                            // records, index and the grid are only touched on the UI thread, where
                            // paging, export and the buttons read them.
                            dataGridView.Invoke((Action)(() =>
                            {
                                records.Add(recordData);
                                // Only the first ten records since the last clear are written into
                                // rows 0–9 on arrival. index keeps counting past ten, so later
                                // records are kept in records only.
                                if (index < 10)
                                {
                                    dataGridView.Rows[index].Cells[0].Value = recordData.index;
                                    dataGridView.Rows[index].Cells[2].Value = recordData.gear;
                                    dataGridView.Rows[index].Cells[3].Value =
                                    recordData.duration;
                                    dataGridView.Rows[index].Cells[5].Value = recordData.resistance;
                                    dataGridView.Rows[index].Cells[4].Value =
                                    recordData.current.ToString("F1");
                                    dataGridView.Rows[index].Cells[1].Value =
                                    recordData.testTime;
                                }
                                index++;
                            }));
                        }
                        break;
                    case (byte)BluetoothCommandStatus.RETURNSTATUS:
                        // A status reply must be exactly 15 bytes; any other length returns before
                        // the test-data request is sent.
                        if (bytes.Length != 15)
                        {
                            MessageBox.Show("Data exception");
                            return;
                        }
                        // The used, remaining and total counts are big-endian 16-bit values in
                        // bytes 8–9, 10–11 and 12–13.
                        if ((UsedValueLabel.InvokeRequired) ||
                        (LeftValueLabel.InvokeRequired) || (TotalValueLabel.InvokeRequired))
                        {
                            UsedValueLabel.Invoke(
                            (Action)(() => UsedValueLabel.Text =
                            DataConversionUtil.bytesToHexAndToDecimal(bytes[9],
                            bytes[8]).ToString()));
                            LeftValueLabel.Invoke(
                            (Action)(() => LeftValueLabel.Text =
                            DataConversionUtil
                            .bytesToHexAndToDecimal(bytes[11], bytes[10]).ToString()));
                            TotalValueLabel.Invoke(
                            (Action)(() => TotalValueLabel.Text =
                            DataConversionUtil
                            .bytesToHexAndToDecimal(bytes[13], bytes[12]).ToString()));
                            var used =
                            DataConversionUtil.bytesToHexAndToDecimal(bytes[9], bytes[8]);
                            // The page label becomes "1/N" with N = ceil(used / 10), at least 1.
                            // Used 25 gives 25 / 10 = 2, plus 1 for the remainder 5, so "1/3";
                            // used 0 to 9 gives "1/1". The paging buttons later read N from this
                            // label.
                            if (used < 10)
                                nowPageValue.Invoke(
                                (Action)(() => nowPageValue.Text = "1/1"));
                            else
                            {
                                var pageNo = used / 10;
                                if (used % 10 > 0) pageNo++;
                                nowPageValue.Invoke(
                                (Action)(() => nowPageValue.Text = 1 + "/" + pageNo));
                            }
                        }
                        else
                        {
                            // When no Invoke is needed, the three counters are set directly and
                            // the page label keeps its current text.
                            UsedValueLabel.Text =
                            DataConversionUtil.bytesToHexAndToDecimal(bytes[9],
                            bytes[8]).ToString();
                            LeftValueLabel.Text =
                            DataConversionUtil.bytesToHexAndToDecimal(bytes[11],
                            bytes[10]).ToString();
                            TotalValueLabel.Text =
                            DataConversionUtil.bytesToHexAndToDecimal(bytes[13],
                            bytes[12]).ToString();
                        }
                        // After the counters are set, the device is asked for its test data, which
                        // arrives as RETURNTESTDATA frames.
                        sendReadTestData();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Parse errors are only written to the console, so a bad frame is dropped without
                // a message box.
                Console.WriteLine("解析数据出错" + ex.ToString());
            }
            finally
            {
                // The next frame of the same event is taken the same way.
                if (serialPort1.IsOpen && received.Count > 1 && received.Count >= received[1])
                    serialPort1_DataReceived(sender, e);
            }
        }

        /// <summary>
        /// 发送读取数据命令
        /// </summary>
        private void sendReadTestData() {
            // A 4-byte frame with command 0x10 and no payload. It writes on whichever thread calls
            // it, including the port's worker thread.
            byte[] dataBeforeCRC = new byte[] { 0xff, 0x04, 0x10 };
            byte crc = CRC8Checker.getCRC8(dataBeforeCRC);
            byte[] bytes = new byte[] { 0xff, 0x04, 0x10, crc };
            serialPort1.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 发送读取记录数量命令
        /// </summary>
        private void sendReadStatusData() {
            // A 6-byte frame with command 0x16 and two payload bytes. It is sent after the
            // CONNECTION_MCU reply, one second after Clear, and on Refresh.
            byte[] dataBeforeCRC = new byte[]
            { 0xff, 0x06, 0x16, 0x55, 0xaa };
            byte crc = CRC8Checker.getCRC8(dataBeforeCRC);
            byte[] bytes = new byte[] { 0xff, 0x06, 0x16, 0x55, 0xaa, crc };
            serialPort1.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 断开串口
        /// </summary>
        private void ClosePort() {
            // Because it only closes an open port, both the removal handler and the end-of-test
            // reply can call it without checking first.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
        }

        private void panel4_Paint(object sender, PaintEventArgs e) {
        }

        /// <summary>
        /// 点击串口连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnectionButton_Click(object sender, EventArgs e) {
            // Each click toggles the session: a closed port is opened and sent the start frame,
            // and an open port is sent the stop frame.
            Connect();
        }

        /// <summary>
        /// 清除测试记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearButton_Click(object sender, EventArgs e) {
            // Clearing needs an open port because the clear command is also sent to the device.
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("Please connect first！");
            }
            else
            {
                for (var i = 0; i < 10; i++)
                {
                    dataGridView.Rows[i].Cells[0].Value = 0;
                    dataGridView.Rows[i].Cells[2].Value = 0;
                    dataGridView.Rows[i].Cells[3].Value = 0;
                    dataGridView.Rows[i].Cells[5].Value = 0;
                    dataGridView.Rows[i].Cells[4].Value = 0;
                    dataGridView.Rows[i].Cells[1].Value = 0;
                }
                // The cleared records are forgotten, so those read again fill the grid from row 0.
                index = 0;
                records.Clear();
                // Command 0x11 with payload 0xDE 0x00; the length byte is 6, counting the CRC.
                byte[] dataBeforeCRC = new byte[] { 0xff, 0x06, 0x11, 0xde,  0x00 };
                byte crc = CRC8Checker.getCRC8(dataBeforeCRC);
                byte[] bytes = new byte[] { 0xff, 0x06, 0x11, 0xde, 0x00, crc };
                serialPort1.Write(bytes, 0, bytes.Length);
                // The WinForms timer ticks on the UI thread and stops on its first tick, so the
                // status request goes out once, about a second after the clear frame. The counters
                // and page label are then set from the device's reply.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 1000; // 设置间隔时间为1秒
                timer.Tick += (s, ex) =>
                {
                    sendReadStatusData();
                    timer.Stop();
                };
                timer.Start();

            }
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="pageNo"></param>
        private void setRecordData(int pageNo) {
            // This local counter hides the field index, so paging leaves the receive position
            // untouched; it walks grid rows 0–9.
            var index = 0;
            // Page N covers records (N−1)×10 through N×10−1, and rows past the end of records are
            // zero-filled. With 25 records, page 3 shows records 20–24 in rows 0–4 and zeros in
            // rows 5–9.
            for (var i = (pageNo - 1) * 10; i < pageNo * 10; i++) {
                if (i >= records.Count) {
                    dataGridView.Rows[index].Cells[0].Value = 0;
                    dataGridView.Rows[index].Cells[2].Value = 0;
                    dataGridView.Rows[index].Cells[3].Value = 0;
                    dataGridView.Rows[index].Cells[5].Value = 0;
                    dataGridView.Rows[index].Cells[4].Value = 0;
                    dataGridView.Rows[index].Cells[1].Value = 0;
                    index++;
                }
                else {
                    dataGridView.Rows[index].Cells[0].Value = records[i].index;
                    dataGridView.Rows[index].Cells[2].Value = records[i].gear;
                    dataGridView.Rows[index].Cells[3].Value = records[i].duration;
                    dataGridView.Rows[index].Cells[5].Value = records[i].resistance;
                    dataGridView.Rows[index].Cells[4].Value = records[i].current.ToString("F1");
                    dataGridView.Rows[index].Cells[1].Value = records[i].testTime;
                    index++;
                }
            }
        }

        /// <summary>
        /// 第一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstButton_Click(object sender, EventArgs e) {
            // Nothing happens while no records are stored; the page total is kept from the current
            // label.
            if (records.Count > 0)
            {
                setRecordData(1);
                var max = nowPageValue.Text.Split('/')[1];
                nowPageValue.Text = 1 + "/" + max;
            }
        }

        private void PreviousButton_Click(object sender, EventArgs e) {
            // Page and page total are parsed from the "page/total" label set by the status reply.
            // The total comes from the device's used count, not records.Count, so a page can show
            // zeros when fewer records have arrived.
            var value = nowPageValue.Text.Split('/')[0];
            var max = nowPageValue.Text.Split('/')[1];
            if (int.TryParse(value, out var page))
                if (page > 1 && records.Count > 0)
                {
                    setRecordData(page - 1);
                    nowPageValue.Text = (page - 1) + "/" + max;
                }
        }

        private void NextButton_Click(object sender, EventArgs e) {
            var value = nowPageValue.Text.Split('/')[0];
            var max = nowPageValue.Text.Split('/')[1];
            // Moving forward stops at the page total, and non-numeric label text leaves the page
            // unchanged.
            if (int.TryParse(value, out var page))
                if (int.TryParse(max, out var pages))
                    if (page < pages && records.Count > 0)
                    {
                        setRecordData(page + 1);
                        nowPageValue.Text = (page + 1) + "/" + max;
                    }
        }

        private void LastButton_Click(object sender, EventArgs e) {
            // Jumps to the page total from the label: "2/5" becomes "5/5" and shows records 40–49.
            var max = nowPageValue.Text.Split('/')[1];
            if (int.TryParse(max, out var pages))
                if (records.Count > 0)
                {
                    setRecordData(pages);
                    nowPageValue.Text = max + "/" + max;
                }
        }

        /// <summary>
        /// 导出点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>    
        private void ExportData_Click(object sender, EventArgs e) {
            // Export needs an open port and at least one stored record.
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("Please connect first！");
            }
            else
            {
                if (records.Count <= 0)
                {
                    MessageBox.Show("No data can be exported！");
                }
                else
                {
                    // The suggested name carries the current local time to the second.
                    var fileName = "export_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    //导出Excel
                    ExportToExcel(fileName);
                }
            }
        }

        /// <summary>
        /// 导出txt记录
        /// </summary>
        /// <param name="FileName"></param>
        public void ExportDataToExcel(string FileName) {
            // Writes the records as tab-separated text encoded in GB2312, not as a workbook, under
            // an .xls or .xlsx name. Each line, header included, ends with a trailing tab.
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Exporting Excel files";
            saveFileDialog.Filter = "Microsoft Office Excel(*.xls)|*.xls|Microsoft Office Excel(*.xlsx)|*.xlsx";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.AddExtension = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = FileName;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = saveFileDialog.FileName; //获得文件路径
                var fs = saveFileDialog.OpenFile(); //输出文件
                var sw =
                    new StreamWriter(fs,
                        Encoding.GetEncoding("gb2312")); //创建写入文件
                string str = "";
                // written becomes true only after every line is written, so the offer to open the
                // file appears only on success.
                var written = false;

                try
                {
                    str += "ID";
                    str += "\t";
                    str += "TestTime";
                    str += "\t";
                    str += "Gear(A)";
                    str += "\t";
                    str += "Duration(S)";
                    str += "\t";
                    str += "CurrentValue(A)";
                    str += "\t";
                    str += "ResistanceValue";
                    str += "\t";
                    sw.WriteLine(str);
                    for (var i = 0; i < records.Count; i++)
                    {
                        string result = "";
                        result += records[i].index.ToString();
                        result += "\t";
                        result += records[i].testTime;
                        result += "\t";
                        result += records[i].gear.ToString();
                        result += "\t";
                        result += records[i].duration.ToString();
                        result += "\t";
                        result += records[i].current.ToString();
                        result += "\t";
                        result += records[i].resistance;
                        result += "\t";
                        sw.WriteLine(result);
                    }
                    // The first close flushes the text before written is set; finally closes the
                    // writer and stream again on every path.
                    sw.Close();
                    fs.Close();
                    written = true;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Tips", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    sw.Close();
                    fs.Close();
                    if (written && MessageBox.Show("Export succeeded, whether to open immediately？", "Tips",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        Process.Start(FileName);
                }
            }
        }

        /// <summary>
        /// 导出Excel记录
        /// </summary>
        /// <param name="FileName"></param>
        public void ExportToExcel(string FileName) {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Exporting Excel files";
            saveFileDialog.Filter = "Microsoft Office Excel(*.xls)|*.xls|Microsoft Office Excel(*.xlsx)|*.xlsx";
            // Filter index 2 preselects the .xlsx entry, matching the workbook that EPPlus writes.
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.AddExtension = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = FileName;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = saveFileDialog.FileName; //获得文件路径
                // The user has agreed to overwrite it: a new workbook takes its place.
                File.Delete(FileName);
                var fileInfo = new FileInfo(FileName);
                // EPPlus needs a license context set before a package is created; this setting
                // applies to the whole process.
                ExcelPackage.LicenseContext = OfficeOpenXml.LicenseContext.Commercial;
                // The using block disposes the package on every path, including the early return
                // after a failure.
                using (var excelPackage = new ExcelPackage(fileInfo))
                {
                    try
                    {
                        var worksheet = excelPackage.Workbook.Worksheets.Add("Sheet1");
                        // Row 1 holds the headers and record i goes to row i + 2, since EPPlus
                        // cells are 1-based. The columns follow the grid's order.
                        worksheet.Cells[1, 1].Value = "ID";
                        worksheet.Cells[1, 2].Value = "TestTime";
                        worksheet.Cells[1, 3].Value = "Gear(A)";
                        worksheet.Cells[1, 4].Value = "Duration(S)";
                        worksheet.Cells[1, 5].Value = "CurrentValue(A)";
                        worksheet.Cells[1, 6].Value = "ResistanceValue";
                        for (var i = 0; i < records.Count; i++)
                        {
                            // ID and current are written as text (current to one decimal), gear
                            // and duration as numbers, and resistance as the unit-suffixed string.
                            worksheet.Cells[i + 2, 1].Value = records[i].index.ToString();
                            worksheet.Cells[i + 2, 2].Value = records[i].testTime;
                            worksheet.Cells[i + 2, 3].Value = records[i].gear;
                            worksheet.Cells[i + 2, 4].Value = records[i].duration;
                            worksheet.Cells[i + 2, 5].Value = records[i].current.ToString("F1");
                            worksheet.Cells[i + 2, 6].Value = records[i].resistance;
                        }

                        // Dimension spans the used range from A1 to column F of the last record
                        // row, and it is never empty because the header row is written first.
                        worksheet.Cells[worksheet.Dimension.Address].AutoFitColumns(); //自动适应宽
                        excelPackage.Save();
                    }
                    catch (Exception)
                    {
                        // Any failure while building or saving shows one message and returns
                        // before the open prompt.
                        MessageBox.Show("Failure to export Excel");
                        return;
                    }
                    if (MessageBox.Show("Export succeeded, whether to open immediately？", "Tips",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk) == DialogResult.Yes) Process.Start(FileName);
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("Please connect first！");
            }
            else
            {
                // Refresh rebuilds the local view from the device. The grid, records and index are
                // reset without sending the clear command, and the status request restarts the
                // status and test-data exchange.
                index = 0;
                ClearDataGridView();
                records.Clear();
                sendReadStatusData();
            }
        }

        /// <summary>
        /// 清空dataGridView控件
        /// </summary>
        private void ClearDataGridView()
        {
            // Puts 0 in every cell of the ten rows, the same placeholder setRecordData uses for
            // empty rows.
            for (var i = 0; i < 10; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = 0;
                dataGridView.Rows[i].Cells[2].Value = 0;
                dataGridView.Rows[i].Cells[3].Value = 0;
                dataGridView.Rows[i].Cells[5].Value = 0;
                dataGridView.Rows[i].Cells[4].Value = 0;
                dataGridView.Rows[i].Cells[1].Value = 0;
            }

        }

        private void SystemToolStripStatusLabel_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// 字节数组转为16进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string BytesToHexString(byte[] bytes, string separator = "") {
            // Null gives an empty string. Each byte becomes two uppercase hex digits, with the
            // separator only between bytes: {0x0A, 0xFF} with " " gives "0A FF".
            if (bytes == null) return string.Empty;
            // The capacity allows two digits plus one separator per byte, one separator more than
            // the result needs.
            var result = new StringBuilder(bytes.Length * (2 + separator.Length));
            for (var i = 0; i < bytes.Length; i++) {
                if (i > 0) result.Append(separator);
                result.AppendFormat("{0:X2}", bytes[i]);
            }

            return result.ToString();
        }
    }
}
