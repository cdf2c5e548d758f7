/*
 * Talks to a measuring device over a serial port: it sends short command frames and parses the
 * device's replies into test records, which are shown ten at a time in a grid and can be exported
 * to a spreadsheet. Frames start with 255, carry their full length (CRC byte included) in byte 1
 * and a command in byte 2, and end with a CRC8 byte. Connecting sends an open frame; a
 * CONNECTION_MCU reply triggers a status request, and each RETURNSTATUS reply triggers a request
 * for test data, whose RETURNTESTDATA replies are added to records. The paging buttons read the
 * page numbers back from the nowPageValue label as "current/total" and redraw the grid from
 * records. Device-change messages from Windows refresh the port list and close the port when a
 * device is removed.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.IO;
using OfficeOpenXml;

namespace TORRERIX
{
    public partial class Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Whether any serial port name was found the last time FindPorts ran; Connect refuses to
        /// open anything while it is false.
        /// </summary>
        private bool HavePort;
        /// <summary>
        /// WM_DEVICECHANGE and the two DBT_ values are the standard Windows message and wParam
        /// codes that WndProc switches on.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        /// <summary>
        /// Next grid row for a live record and a count of the records added since the last Clear or
        /// Refresh; it keeps counting past 10, but only rows 0–9 exist.
        /// </summary>
        public int index = 0;
        /// <summary>
        /// Every record received since the last Clear or Refresh, in arrival order; paging and
        /// export read from here, not from the grid.
        /// </summary>
        private List<RecordData> records= new List<RecordData>();
        /// <summary>
        /// Bytes received and not yet taken as a whole frame.
        /// </summary>
        private List<byte> received = new List<byte>();
        /// <summary>
        /// Ten rows are made once, and AllowUserToAddRows is off, so the grid always has exactly
        /// rows 0–9; every loop and index in this class relies on that page size of ten.
        /// </summary>
        public Form()
        {
            InitializeComponent();
            for (int i = 0; i < 10; i++)
            {
                
                dataGridView.Rows.Add();
            }

        }
      

        /// <summary>
        /// Form1_Load 方法是窗体的 Load 事件处理程序，在窗体初始化完成后，用来执行一些初始化操作。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {
            // HavePort comes from FindPorts, then getAllPort fills the same list again and selects
            // its first entry.
            HavePort = FindPorts();
            getAllPort();
        }
        /// <summary>
        /// FindPorts检测是否存在串口，并将串口号添加到选择框中
        /// </summary>
        private bool FindPorts()
        {
            // The list is rebuilt from scratch, so a port that has gone away is no longer offered.
            comports.Items.Clear();
            comports.Text = string.Empty;
            bool havePort = false;
            String[] ports = SerialPort.GetPortNames();
            comports.Items.AddRange(ports);
            // With no names the result stays false; with one or more it is true.
            if (comports.Items.Count > 0)
            {
                havePort = true;
                // Text was cleared just above, so this check normally passes and the first port
                // becomes the selection.
                if (string.IsNullOrEmpty(comports.Text))
                {
                    comports.SelectedIndex = 0;
                }
            }
            else
            {
                comports.Text = string.Empty;
            }
            return havePort;
        }

        /// <summary>
        /// getAllPort将获取到的串口号都给添加到选择框中
        /// </summary>
        private void getAllPort()
        {

            // Any exception while reading the port names or filling the list is shown to the user
            // instead of stopping the load.
            try
            {
                comports.Items.Clear();
                comports.Text = string.Empty;
                string[] ports = SerialPort.GetPortNames();
                if (ports.Length > 0)
                {
                    comports.Items.AddRange(ports);
                    //设置默认串口为第一个串口
                    comports.SelectedItem = ports[0];
                }


            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }

        }
        /// <summary>
        /// 连接，点击一次连接，再次点击断开连接
        /// </summary>
        private void Connect()
        {
            // With no port found the user gets an error and nothing is opened or sent.
            if (HavePort == false)
            {
                MessageBox.Show("找不到串口.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The same method both connects and disconnects: a closed port means connect, an open
            // port means ask the device to disconnect.
            if (!serialPort1.IsOpen)
            {
                // The port name is taken from the current list selection each time, so a different
                // port can be chosen between connections.
                serialPort1.PortName = this.comports.SelectedItem.ToString();
                if (serialPort1.PortName == null && serialPort1.PortName.Length <= 0)
                {
                    MessageBox.Show("未选择串口.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                try
                {
                    // Bytes left from an earlier session would otherwise be read as the start of
                    // the first new frame.
                    received.Clear();
                    serialPort1.Open();//启动串口
                    // Byte 1 is 5 because the frame is five bytes long once the CRC byte is
                    // appended, matching how the receiver reads lengths.
                    var bytesWithoutCRC = new byte[] { 255, 5, 1, 2 };
                    // The CRC is computed over the four leading bytes and placed last; the button
                    // text changes only when the device answers with CONNECTION_MCU.
                    byte CRC8 = CRC8Checker.getCRC8(bytesWithoutCRC);
                    var bytesWithCRC = new byte[] { 255, 5, 1, 2, CRC8 };
                    this.serialPort1.Write(bytesWithCRC, 0, bytesWithCRC.Length);//PortOpen
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                // The port is not closed here; it closes only when the device's CONNECTION_APP
                // reply arrives or the device is removed, so a device that never answers leaves it open.
                try
                {
                    // Four bytes once the CRC is added, so byte 1 is 4.
                    var bytesWithoutCRC = new byte[] { 255, 4, 241 };
                    byte CRC8 = CRC8Checker.getCRC8(bytesWithoutCRC);
                    var data = new byte[] { 255, 4, 241, CRC8 };
                    this.serialPort1.Write(data, 0, data.Length);//PortClose
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }
        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread, which is why grid and label
        /// updates below go through Invoke.
        /// </summary>
        private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            System.IO.Ports.SerialPort sp = (System.IO.Ports.SerialPort)sender;
            var num = this.serialPort1.BytesToRead;//读取缓冲区的数量
            var data = new byte[num];//该变量用来存放读取的数据
            try
            {
                // The bytes are gathered until a whole frame, as long as its byte 1 says, has come; a
                // frame split across reads is joined, and frames merged in one read are taken one at
                // a time, so the CRC and length checks cover exactly one frame.
                sp.Read(data, 0, num);
                received.AddRange(data);
                while (received.Count > 1 && (received[0] != 255 || received[1] < 4)) received.RemoveAt(0);
                // A frame is not taken until all of it has arrived: with byte 1 equal to 32 and
                // only 20 bytes buffered, it returns and waits for the next event.
                if (received.Count < 2 || received.Count < received[1]) return;
                // Exactly one frame is copied out and removed from the buffer, so anything after
                // it stays for the next pass.
                data = received.GetRange(0, received[1]).ToArray();
                received.RemoveRange(0, data.Length);
                // A frame that fails the CRC check has already been removed from the buffer, so it
                // is simply dropped after the message.
                bool check  = CRC8Checker.CheckCRC8(data);
                if (!check)
                {
                    MessageBox.Show("CRC检验出错");
                    return;
                }
                // Byte 2 selects the command; a command not listed here is ignored.
                switch (data[2])
                {
                    // The device has accepted the connection: the button switches to its
                    // disconnect text and the status request begins the status-then-records chain.
                    case (byte)BluetoothCommandStatus.CONNECTION_MCU:
                        if (ConnectionButton.InvokeRequired)
                        {
                            // 使用Invoke在UI线程上更新UI控件
                            ConnectionButton.Invoke(new Action(() => ConnectionButton.Text = "断开"));
                        }
                        else
                        {
                            ConnectionButton.Text = "断开";
                        }

                        sendReadStatusData();
                        break;
                    // The device has confirmed a disconnect, and only now is the port closed.
                    case (byte)BluetoothCommandStatus.CONNECTION_APP:
                        if (ConnectionButton.InvokeRequired)
                        {
                            // 使用Invoke在UI线程上更新UI控件
                            ConnectionButton.Invoke(new Action(() => ConnectionButton.Text = "连接"));
                        }
                        else
                        {
                            ConnectionButton.Text = "连接";
                        }

                        ClosePort();
                        break;
                    case (byte)BluetoothCommandStatus.RETURNTESTDATA:
                        //存储数据
                        // Record frame layout: index at bytes 3–4, gear 5–6, duration 7–8,
                        // resistance unit selector 9–10, current 11–14, resistance 15–18, then
                        // year, month, day, hour and minute in pairs from 19 to 28.
                        if (data.Length != 32)
                        {
                            MessageBox.Show("解析数据异常");
                            return;
                        }
                        // Each two-byte field below is passed with its higher-position byte first,
                        // for example data[4] then data[3] for the index.
                        RecordData record = new RecordData();
                        //把log数据添加到dataGridView测试记录中
                        //测试记录序号
                        record.index = DataConversionUtil.bytesToHexAndToDecimal(data[4], data[3]);
                        //测试档位
                        record.gear = DataConversionUtil.bytesToHexAndToDecimal(data[6],data[5]);
                        //测试时长
                        record.duration = DataConversionUtil.bytesToHexAndToDecimal(data[8],data[7]);
                        //电阻值
                        UInt16 unitCode = DataConversionUtil.BytesToUInt16LittleEndian(data, 9);
                        // Unit code 1 gives a value from the Thousandth conversion suffixed "uΩ",
                        // 2 gives the Millionth conversion suffixed "mΩ", and any other code
                        // stores "0.000" with no unit.
                        switch (unitCode)
                        {
                            case 1:
                                record.resistance = DataConversionUtil.byteToFloatThousandth(new byte[] { data[15],data[16],data[17],data[18]}).ToString()+"uΩ";
                                break;
                            case 2:
                                record.resistance = DataConversionUtil.byteToFloatMillionth(new byte[] { data[15], data[16], data[17], data[18] }).ToString() + "mΩ";
                                break;
                            default:
                                record.resistance = "0.000";
                                break;
                        }
                        //电流值
                        record.current = DataConversionUtil.byteToFloat(new byte[] { data[11], data[12], data[13], data[14] });
                        //上传时间
                        var year = DataConversionUtil.bytesToHexAndToDecimal(data[20], data[19]);
                        // The date and time parts are integers joined without zero padding, so
                        // hour 9 and minute 5 give "9:5".
                        var month = DataConversionUtil.bytesToHexAndToDecimal(data[22], data[21]);
                        var day = DataConversionUtil.bytesToHexAndToDecimal(data[24], data[23]);
                        var hour = DataConversionUtil.bytesToHexAndToDecimal(data[26], data[25]);
                        var minute = DataConversionUtil.bytesToHexAndToDecimal(data[28], data[27]);
                        //导入数据
                        record.testTime = year + "-" + month + "-" + day+" "+hour+":"+minute;
                        // records, index and the grid are only touched on the UI thread, where
                        // paging, export and the buttons read them.
                        dataGridView.Invoke(new Action(() =>
                        {
                            //添加到records集合
                            records.Add(record);
                            //添加到gridview
                            if (this.index < 10)
                            {
                                // Only the first ten records are written straight into the grid;
                                // later ones are kept in records and reached through paging.
                                dataGridView.Rows[index].Cells[0].Value = record.index;
                                dataGridView.Rows[index].Cells[2].Value = record.gear;
                                dataGridView.Rows[index].Cells[3].Value = record.duration;
                                dataGridView.Rows[index].Cells[5].Value = record.resistance;
                                dataGridView.Rows[index].Cells[4].Value = record.current.ToString("F1");
                                dataGridView.Rows[index].Cells[1].Value = record.testTime;
                            }
                            // Incremented for every record, so after 23 records index is 23 even
                            // though only rows 0–9 were filled.
                            index++;
                        }));
                        break;
                    // A status frame must be exactly 15 bytes: used count at bytes 8–9, remaining
                    // at 10–11 and total at 12–13.
                    case (byte)BluetoothCommandStatus.RETURNSTATUS:
                        if (data.Length != 15)
                        {
                            MessageBox.Show("解析数据异常");
                            return;
                        }

                        // On the port's thread the three counts and the page label are set through
                        // Invoke; on the UI thread only the three counts are set.
                        if (UsedValueLabel.InvokeRequired)
                        {
                            UsedValueLabel.Invoke(new Action(() => UsedValueLabel.Text = DataConversionUtil.bytesToHexAndToDecimal(data[9], data[8]) + ""));
                            LeftValueLabel.Invoke(new Action(() => LeftValueLabel.Text = DataConversionUtil.bytesToHexAndToDecimal(data[11], data[10]) + ""));
                            TotalValueLabel.Invoke(new Action(() => TotalValueLabel.Text = DataConversionUtil.bytesToHexAndToDecimal(data[13], data[12]) + ""));
                            // The page count is the used count divided by 10 and rounded up: 23
                            // gives 2 with remainder 3, so 3 pages and a label of "1/3"; any count
                            // under 10, 0 included, gives "1/1".
                            int usedRecordNum = DataConversionUtil.bytesToHexAndToDecimal(data[9], data[8]);
                            if(usedRecordNum < 10)
                            {
                                nowPageValue.Invoke(new Action(() => nowPageValue.Text = "1/1"));
                            }
                            else
                            {
                                int pageNo = usedRecordNum / 10;
                                if (usedRecordNum%10 > 0)
                                {
                                    pageNo = pageNo + 1;
                                }
                                nowPageValue.Invoke(new Action(() => nowPageValue.Text = 1 + "/" + pageNo));
                            }
                 
                        }
                        else
                        {
                            // After the counts are shown the device is asked for its test data,
                            // whose replies arrive as RETURNTESTDATA frames.
                            UsedValueLabel.Text = DataConversionUtil.bytesToHexAndToDecimal(data[9], data[8]) + "";
                            LeftValueLabel.Text = DataConversionUtil.bytesToHexAndToDecimal(data[11], data[10]) + "";
                            TotalValueLabel.Text = DataConversionUtil.bytesToHexAndToDecimal(data[13], data[12]) + "";
                        }
                        //发送读取测试记录的命令
                        this.sendReadTestData();
                        break;
                }
            }
            catch (Exception exception)
            {
                // Parsing failures, such as an index out of range, are written to the console and
                // swallowed so the port keeps receiving.
                Console.WriteLine("解析数据出错" + exception.ToString());
            }
            finally
            {
                // The next frame of the same read is taken the same way.
                if (serialPort1.IsOpen && received.Count > 1 && received.Count >= received[1])
                {
                    // The nested call reads whatever BytesToRead now reports, possibly nothing,
                    // and then parses the next buffered frame; each call removes at least one
                    // byte, so the recursion stops once a whole frame is no longer buffered.
                    serialPort1_DataReceived(sender, e);
                }
            }
        }

        /// <summary>
        /// Sent after every status reply; it is four bytes long with the CRC, so byte 1 is 4.
        /// </summary>
        private void sendReadTestData()
        {
            //读取测量数据
            byte[] bytesWithoutCRC = { 255, 4, 16 };
            byte CRC8 = CRC8Checker.getCRC8(bytesWithoutCRC);
            var bytesWithCRC = new byte[] { 255, 4, 16, CRC8 };
            this.serialPort1.Write(bytesWithCRC, 0, bytesWithCRC.Length);
        }

        /// <summary>
        /// Sent after the device accepts a connection, after Clear and after Refresh, so the
        /// counters and page label are brought up to date each time.
        /// </summary>
        private void sendReadStatusData()
        {

            byte[] bytesWithoutCRC = { 255, 6, 22, 85, 170 };
            byte CRC8 = CRC8Checker.getCRC8(bytesWithoutCRC);
            var bytesWithCRC = new byte[] { 255, 6, 22, 85, 170, CRC8 };
            this.serialPort1.Write(bytesWithCRC, 0, bytesWithCRC.Length);
        }
        private void ClosePort()
        {
            // Closing an already closed port is avoided, since both the disconnect reply and
            // device removal can lead here.
            if (serialPort1.IsOpen) serialPort1.Close();
        }
        /// <summary>
        /// 捕获消息
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so normal window message processing is unchanged before
            // the device checks.
            base.WndProc(ref m);

            //当检到有端口插拔事件时,数据进行更新
            switch (m.Msg)
            {
                case WM_DEVICECHANGE:
                    switch ((int)m.WParam)
                    {
                        case DBT_DEVICEARRIVAL:
                            // While a port is open the list is not rebuilt here, so the open
                            // connection's selection stays as it is.
                            if (!serialPort1.IsOpen)
                            {
                                //设备插入事件
                                HavePort = FindPorts();
                            }
                            break;
                        case DBT_DEVICEREMOVECOMPLETE:
                            // Only an open port is closed on removal; the button is reset to its
                            // connect text directly because WndProc already runs on the UI thread.
                            if (!"-1".Equals(serialPort1.PortName) && serialPort1.IsOpen)
                            {
                                //设备移除事件
                                ConnectionButton.Text = "连接";
                                ClosePort();
                            }
                            break;
                    }
                    // Every device-change message ends with a fresh scan, whatever its wParam, so
                    // HavePort follows the ports present right now.
                    HavePort = FindPorts();
                    break;
            }
        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Whether this connects or disconnects depends only on serialPort1.IsOpen at the time of
        /// the click.
        /// </summary>
        private void ConnectionButton_Click(object sender, EventArgs e)
        {
            Connect();
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
           
            // Clearing needs an open port because it also sends a command to the device.
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("请先连接！");
            }
            else
            {
                // All ten rows are zeroed rather than removed, keeping the fixed ten-row grid.
                for (int i = 0; i < 10; i++)
                {
                    dataGridView.Rows[i].Cells[0].Value = 0;
                    dataGridView.Rows[i].Cells[2].Value = 0;
                    dataGridView.Rows[i].Cells[3].Value = 0;
                    dataGridView.Rows[i].Cells[5].Value = 0;
                    dataGridView.Rows[i].Cells[4].Value = 0;
                    dataGridView.Rows[i].Cells[1].Value = 0;
                }
                // The cleared records are forgotten, so those read again fill the grid from row 0.
                this.index = 0;
                records.Clear();
                // Six bytes with the CRC, so byte 1 is 6.
                var bytesWithoutCRC = new byte[] { 255, 6, 17, 222, 0 };
                byte CRC8 = CRC8Checker.getCRC8(bytesWithoutCRC);
                var bytesWithCRC = new byte[] { 255, 6, 17, 222, 0, CRC8 };
                this.serialPort1.Write(bytesWithCRC, 0, bytesWithCRC.Length);
                // A one-shot WinForms timer asks for status one second after the command, so the
                // counters shown are the ones the device reports after clearing.
                Timer timer = new Timer();
                timer.Interval = 1000; // 设置间隔时间为1秒
                timer.Tick += (s, ex) =>{
                    this.sendReadStatusData();
                    timer.Stop(); // 执行一次后停止定时器
                };
                timer.Start();
            }
    
        }

        /// <summary>
        /// Fills the ten rows from records for a 1-based page: page 3 covers records 20–29, and
        /// rows with no record behind them get 0 in every cell.
        /// </summary>
        private void setRecordData(int pageNo)
        {
            // This local index shadows the field of the same name, so paging never moves the
            // position where live records are appended.
            int index = 0;
            for(int i = 10 * (pageNo - 1); i < pageNo * 10; ++i)
            {
                if (i >= records.Count)
                {
                    // 如果记录数不足10条，则将剩余的行清空
                    dataGridView.Rows[index].Cells[0].Value = 0;
                    dataGridView.Rows[index].Cells[2].Value = 0;
                    dataGridView.Rows[index].Cells[3].Value = 0;
                    dataGridView.Rows[index].Cells[5].Value = 0;
                    dataGridView.Rows[index].Cells[4].Value = 0;
                    dataGridView.Rows[index].Cells[1].Value = 0;
                    index++;
                }
                else
                {
                    // 添加到 DataGridView 控件中
                    dataGridView.Rows[index].Cells[0].Value = records[i].index;
                    dataGridView.Rows[index].Cells[2].Value = records[i].gear;
                    dataGridView.Rows[index].Cells[3].Value = records[i].duration;
                    dataGridView.Rows[index].Cells[5].Value = records[i].resistance;
                    dataGridView.Rows[index].Cells[4].Value = records[i].current.ToString("F1");
                    dataGridView.Rows[index].Cells[1].Value=records[i].testTime;
                    index++;
                }


            }
        }

        private void FirstButton_Click(object sender, EventArgs e)
        {
            // The total after the "/" is kept; it comes from the device's used count, not from
            // records.Count, so pages past the loaded records show zeros.
            if (records.Count > 0)
            {
                //重置dataGridView的数据
                this.setRecordData(1);
                //获取页数最大值
                var pageNo = this.nowPageValue.Text.Split(new char[] { '/' })[1];
                this.nowPageValue.Text = 1 + "/" + pageNo;
            }
          
        }

        private void PreviousButton_Click(object sender, EventArgs e)
        {
            // Current and total page are parsed from the label text, which must contain a "/";
            // nothing happens on page 1 or when records is empty.
            var nowPage = this.nowPageValue.Text.Split(new char[] { '/' })[0];
            var pageNo = this.nowPageValue.Text.Split(new char[] { '/' })[1];
            int page;
            if (int.TryParse(nowPage, out page))
            {
                if (page > 1)
                {
                    //判断是records是否为空集
                    if (records.Count > 0)
                    {
                        //重置dataGridView的数据
                        this.setRecordData(page - 1);
                        this.nowPageValue.Text = (page - 1) + "/" + pageNo;
                    }
                }
            }
        }

        /// <summary>
        /// Moves forward only while the current page is below the total: from "2/3" it shows
        /// records 20–29 and sets "3/3".
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            var nowPage = this.nowPageValue.Text.Split(new char[] { '/' })[0];
            var pageNo = this.nowPageValue.Text.Split(new char[] { '/' })[1];
            int page;
            int pages;
            if (int.TryParse(nowPage, out page)&&int.TryParse(pageNo, out pages))
            {
                if (page < pages)
                {
                    //判断是records是否为空集
                    if (records.Count > 0)
                    {
                        //重置dataGridView的数据
                        this.setRecordData(page + 1);
                        this.nowPageValue.Text = (page + 1) + "/" + pageNo;
                    }
                 
                }
            }
        }

        /// <summary>
        /// Jumps to the total page taken from the label, so "1/3" shows records 20–29 and becomes
        /// "3/3".
        /// </summary>
        private void LastButton_Click(object sender, EventArgs e)
        {
            var pageNo = this.nowPageValue.Text.Split(new char[] { '/' })[1];
            int pages;
            if (int.TryParse(pageNo, out pages))
            {
                //判断是records是否为空集
                if (records.Count > 0)
                {
                    //重置dataGridView的数据
                    this.setRecordData(pages);
                    this.nowPageValue.Text = pageNo + "/" + pageNo;
                }
            }
        }

        /// <summary>
        /// Export needs an open port and at least one record; the default name is "export_"
        /// followed by the time in yyyyMMdd_HHmmss form.
        /// </summary>
        private void ExportData_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("请先连接！");
            }
            else
            {
                if(records.Count>0){
                    string fileName = "export_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    //导出到excel表
                    ExportToExcel(fileName);
                }
                else
                {
                    MessageBox.Show("暂无数据！");
                }
            }

        }


       /// <summary>
       /// 将测试记录以制表符分隔的文本形式导出到文件中
       /// </summary>
       /// <param name="FileName"></param>
        public void ExportDataToExcel(string FileName)
        {
            // Writes tab-separated text in GB2312 whatever extension is chosen; .xls is the
            // default choice here.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "数据导出";
            saveFileDialog.Filter = "Microsoft Office Excel 工作簿(*.xls)|*.xls|Microsoft Office Excel 工作簿(*.xlsx)|*.xlsx";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.AddExtension = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = FileName;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = saveFileDialog.FileName;
                System.IO.Stream myStream;

                // The stream is opened through the dialog, which creates or truncates the chosen
                // file.
                myStream = saveFileDialog.OpenFile();

                System.IO.StreamWriter sw = new System.IO.StreamWriter(myStream, System.Text.Encoding.GetEncoding("gb2312"));

                string str = "";
                bool written = false;

                try
                {
                    //header title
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

                    //data
                    for (int k = 0; k < records.Count; k++)
                    {
                        string strR = "";
                        strR += records[k].index.ToString();
                        strR += "\t";
                        strR += records[k].testTime;
                        strR += "\t";
                        strR += records[k].gear.ToString();
                        strR += "\t";
                        strR += records[k].duration.ToString();
                        strR += "\t";
                        // The current is written with its full default formatting here, not the
                        // one decimal place used in the grid.
                        strR += records[k].current.ToString();
                        strR += "\t";
                        strR += records[k].resistance;
                        strR += "\t";
                        sw.WriteLine(strR);
                    }
                    sw.Close();
                    myStream.Close();
                    written = true;
                }
                catch (Exception)
                {
                    MessageBox.Show("导出失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    sw.Close();
                    myStream.Close();
                    // written is set only after every line has been written, so a failed export
                    // never offers to open the file.
                    if (written && MessageBox.Show("导出成功，是否立即打开？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(FileName);
                    }
                }


            }
        }

        /// <summary>
        /// FileName为导出默认文件名
        /// </summary>
        /// <param name="FileName"></param>
        public void ExportToExcel(string FileName)
        {
            // Builds a real workbook with OfficeOpenXml; FilterIndex 2 makes .xlsx the default
            // choice in the dialog.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "导出数据";
            saveFileDialog.Filter = "Microsoft Office Excel 工作簿(*.xls)|*.xls|Microsoft Office Excel 工作簿(*.xlsx)|*.xlsx";
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.AddExtension = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = FileName;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = saveFileDialog.FileName;
                // The user has agreed to overwrite it: a new workbook takes its place.
                File.Delete(FileName);
                FileInfo file = new System.IO.FileInfo(FileName);
                // The license context is set before the package is created so that OfficeOpenXml
                // allows it to be used.
                ExcelPackage.LicenseContext = OfficeOpenXml.LicenseContext.Commercial;
                using (ExcelPackage package = new ExcelPackage(file))
                {
                    try
                    {

                        // Row 1 holds the headers and record k goes on row k + 2, so records[0]
                        // lands on row 2.
                        ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Sheet1");
                        worksheet.Cells[1, 1].Value = "ID";
                        worksheet.Cells[1, 2].Value = "TestTime";
                        worksheet.Cells[1, 3].Value = "Gear(A)";
                        worksheet.Cells[1, 4].Value = "Duration(S)";
                        worksheet.Cells[1, 5].Value = "CurrentValue(A)";
                        worksheet.Cells[1, 6].Value = "ResistanceValue";

                        for (int k = 0; k < records.Count; k++)
                        {
                            worksheet.Cells[k + 2, 1].Value = records[k].index.ToString();
                            worksheet.Cells[k + 2, 2].Value = records[k].testTime;
                            worksheet.Cells[k + 2, 3].Value = records[k].gear;
                            worksheet.Cells[k + 2, 4].Value = records[k].duration;
                            // The current is stored as text with one decimal place, the same form
                            // the grid shows.
                            worksheet.Cells[k + 2, 5].Value = records[k].current.ToString("F1");
                            worksheet.Cells[k + 2, 6].Value = records[k].resistance;
                        }
                        // Dimension spans the header and all data rows, so every used column is
                        // fitted to its contents.
                        worksheet.Cells[worksheet.Dimension.Address].AutoFitColumns();
                        package.Save();
                    }

                    catch (Exception)
                    {
                        MessageBox.Show("导出失败");
                        return;
                    }
                    // Reached only when saving did not throw, since the catch returns first.
                    if (MessageBox.Show("导出成功，是否立即打开？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Like Clear but without the clear command to the device: the local list and grid are
        /// emptied and the status request sets off a fresh read of the device's records.
        /// </summary>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("请先连接！");
            }
            else
            {
                //重置数据
                //dataGridView的index值
                this.index = 0;
                //重置dataGridView的数据
                ClearDataGridView();
                //清空records集合
                records.Clear();
                //更新底部数据
                sendReadStatusData();
            }
        }
        /// <summary>
        /// Zeroes every cell of the ten fixed rows, the same reset Clear performs inline.
        /// </summary>
        private void ClearDataGridView()
        {
            //设置初始值
            for (int i = 0; i < 10; i++)
            {
                dataGridView.Rows[i].Cells[0].Value = 0;
                dataGridView.Rows[i].Cells[2].Value = 0;
                dataGridView.Rows[i].Cells[3].Value = 0;
                dataGridView.Rows[i].Cells[5].Value = 0;
                dataGridView.Rows[i].Cells[4].Value = 0;
                dataGridView.Rows[i].Cells[1].Value = 0;
            }
        }

        private void SystemToolStripStatusLabel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// byte转化为hex字符
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string BytesToHexString(byte[] bytes, string separator = "")
        {
            // A null array gives an empty string instead of an exception.
            if (bytes == null) return string.Empty;

            // Reserves two characters per byte plus a separator each: three bytes with " " reserve
            // 9, and {255, 5, 1} gives "FF 05 01".
            var builder = new StringBuilder(bytes.Length * (2 + separator.Length));
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i > 0) builder.Append(separator);
                // Each byte becomes exactly two upper-case hex digits, so 5 prints as "05".
                builder.AppendFormat("{0:X2}", bytes[i]);
            }

            return builder.ToString();
        }
    }
}
