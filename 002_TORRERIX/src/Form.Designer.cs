using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORRERIX
{
    public partial class Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ResetButton = new System.Windows.Forms.Button();
            this.ClearButton = new System.Windows.Forms.Button();
            this.ExportData = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comports = new System.Windows.Forms.ComboBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.nowPage = new System.Windows.Forms.Label();
            this.nowPageValue = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.FirstButton = new System.Windows.Forms.Button();
            this.TestRecordLabel = new System.Windows.Forms.Label();
            this.LastButton = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.LeftValueLabel = new System.Windows.Forms.Label();
            this.LeftLabel = new System.Windows.Forms.Label();
            this.TotalValueLabel = new System.Windows.Forms.Label();
            this.UsedValueLabel = new System.Windows.Forms.Label();
            this.TotalLabel = new System.Windows.Forms.Label();
            this.UsedLabel = new System.Windows.Forms.Label();
            this.ConnectionButton = new System.Windows.Forms.Button();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.Index0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentGears = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Duration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ResistorValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel1.Controls.Add(this.ResetButton);
            this.panel1.Controls.Add(this.ClearButton);
            this.panel1.Controls.Add(this.ExportData);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comports);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.ConnectionButton);
            this.panel1.Location = new System.Drawing.Point(-1, -1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(801, 453);
            this.panel1.TabIndex = 0;
            // 
            // ResetButton
            // 
            this.ResetButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.ResetButton.Font = new System.Drawing.Font("黑体", 12F);
            this.ResetButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.ResetButton.Location = new System.Drawing.Point(658, 197);
            this.ResetButton.Name = "ResetButton";
            this.ResetButton.Size = new System.Drawing.Size(107, 40);
            this.ResetButton.TabIndex = 23;
            this.ResetButton.Text = "刷新";
            this.ResetButton.UseVisualStyleBackColor = false;
            this.ResetButton.Click += new System.EventHandler(this.ResetButton_Click);
            // 
            // ClearButton
            // 
            this.ClearButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.ClearButton.Font = new System.Drawing.Font("黑体", 10F);
            this.ClearButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.ClearButton.Location = new System.Drawing.Point(658, 364);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(107, 40);
            this.ClearButton.TabIndex = 22;
            this.ClearButton.Text = "清空";
            this.ClearButton.UseVisualStyleBackColor = false;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // ExportData
            // 
            this.ExportData.BackColor = System.Drawing.Color.CornflowerBlue;
            this.ExportData.Font = new System.Drawing.Font("黑体", 12F);
            this.ExportData.ForeColor = System.Drawing.Color.Cornsilk;
            this.ExportData.Location = new System.Drawing.Point(658, 279);
            this.ExportData.Name = "ExportData";
            this.ExportData.Size = new System.Drawing.Size(107, 40);
            this.ExportData.TabIndex = 20;
            this.ExportData.Text = "导出";
            this.ExportData.UseVisualStyleBackColor = false;
            this.ExportData.Click += new System.EventHandler(this.ExportData_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Font = new System.Drawing.Font("黑体", 12F);
            this.label1.ForeColor = System.Drawing.Color.Cornsilk;
            this.label1.Location = new System.Drawing.Point(639, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 16);
            this.label1.TabIndex = 19;
            this.label1.Text = "串口";
            // 
            // comports
            // 
            this.comports.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.comports.ForeColor = System.Drawing.Color.Cornsilk;
            this.comports.FormattingEnabled = true;
            this.comports.Location = new System.Drawing.Point(733, 52);
            this.comports.Name = "comports";
            this.comports.Size = new System.Drawing.Size(56, 20);
            this.comports.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.nowPage);
            this.panel4.Controls.Add(this.nowPageValue);
            this.panel4.Controls.Add(this.dataGridView);
            this.panel4.Controls.Add(this.FirstButton);
            this.panel4.Controls.Add(this.TestRecordLabel);
            this.panel4.Controls.Add(this.LastButton);
            this.panel4.Controls.Add(this.PreviousButton);
            this.panel4.Controls.Add(this.NextButton);
            this.panel4.Location = new System.Drawing.Point(21, 18);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(602, 370);
            this.panel4.TabIndex = 18;
            this.panel4.Paint += new System.Windows.Forms.PaintEventHandler(this.panel4_Paint);
            // 
            // nowPage
            // 
            this.nowPage.AutoSize = true;
            this.nowPage.Font = new System.Drawing.Font("黑体", 14F);
            this.nowPage.ForeColor = System.Drawing.Color.Cornsilk;
            this.nowPage.Location = new System.Drawing.Point(-1, 320);
            this.nowPage.Name = "nowPage";
            this.nowPage.Size = new System.Drawing.Size(99, 19);
            this.nowPage.TabIndex = 15;
            this.nowPage.Text = "当前页数:";
            // 
            // nowPageValue
            // 
            this.nowPageValue.AutoSize = true;
            this.nowPageValue.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.nowPageValue.Font = new System.Drawing.Font("黑体", 20F);
            this.nowPageValue.ForeColor = System.Drawing.Color.Cornsilk;
            this.nowPageValue.Location = new System.Drawing.Point(106, 316);
            this.nowPageValue.Name = "nowPageValue";
            this.nowPageValue.Size = new System.Drawing.Size(68, 27);
            this.nowPageValue.TabIndex = 14;
            this.nowPageValue.Text = "1/10";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.ControlDarkDark;
            this.dataGridView.ColumnHeadersHeight = 35;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index0,
            this.TestTime,
            this.CurrentGears,
            this.Duration,
            this.CurrentValue,
            this.ResistorValue});
            this.dataGridView.GridColor = System.Drawing.SystemColors.ControlDarkDark;
            this.dataGridView.Location = new System.Drawing.Point(3, 62);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersWidth = 4;
            this.dataGridView.RowTemplate.Height = 25;
            this.dataGridView.Size = new System.Drawing.Size(598, 240);
            this.dataGridView.TabIndex = 5;
            // 
            // FirstButton
            // 
            this.FirstButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.FirstButton.Font = new System.Drawing.Font("宋体", 20F);
            this.FirstButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.FirstButton.Location = new System.Drawing.Point(218, 310);
            this.FirstButton.Name = "FirstButton";
            this.FirstButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.FirstButton.Size = new System.Drawing.Size(59, 40);
            this.FirstButton.TabIndex = 9;
            this.FirstButton.Text = "<<";
            this.FirstButton.UseVisualStyleBackColor = false;
            this.FirstButton.Click += new System.EventHandler(this.FirstButton_Click);
            // 
            // TestRecordLabel
            // 
            this.TestRecordLabel.AutoSize = true;
            this.TestRecordLabel.Font = new System.Drawing.Font("黑体", 20F);
            this.TestRecordLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.TestRecordLabel.Location = new System.Drawing.Point(223, 11);
            this.TestRecordLabel.Name = "TestRecordLabel";
            this.TestRecordLabel.Size = new System.Drawing.Size(124, 27);
            this.TestRecordLabel.TabIndex = 13;
            this.TestRecordLabel.Text = "测试记录";
            // 
            // LastButton
            // 
            this.LastButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.LastButton.Font = new System.Drawing.Font("宋体", 20F);
            this.LastButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.LastButton.Location = new System.Drawing.Point(492, 310);
            this.LastButton.Name = "LastButton";
            this.LastButton.Size = new System.Drawing.Size(59, 40);
            this.LastButton.TabIndex = 12;
            this.LastButton.Text = ">>";
            this.LastButton.UseVisualStyleBackColor = false;
            this.LastButton.Click += new System.EventHandler(this.LastButton_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.PreviousButton.Font = new System.Drawing.Font("宋体", 20F);
            this.PreviousButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.PreviousButton.Location = new System.Drawing.Point(309, 310);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(59, 40);
            this.PreviousButton.TabIndex = 10;
            this.PreviousButton.Text = "<";
            this.PreviousButton.UseVisualStyleBackColor = false;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.NextButton.Font = new System.Drawing.Font("宋体", 20F);
            this.NextButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.NextButton.Location = new System.Drawing.Point(399, 310);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(59, 40);
            this.NextButton.TabIndex = 11;
            this.NextButton.Text = ">";
            this.NextButton.UseVisualStyleBackColor = false;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.LeftValueLabel);
            this.panel5.Controls.Add(this.LeftLabel);
            this.panel5.Controls.Add(this.TotalValueLabel);
            this.panel5.Controls.Add(this.UsedValueLabel);
            this.panel5.Controls.Add(this.TotalLabel);
            this.panel5.Controls.Add(this.UsedLabel);
            this.panel5.Location = new System.Drawing.Point(21, 398);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(602, 40);
            this.panel5.TabIndex = 17;
            // 
            // LeftValueLabel
            // 
            this.LeftValueLabel.AutoSize = true;
            this.LeftValueLabel.BackColor = System.Drawing.Color.Chocolate;
            this.LeftValueLabel.Font = new System.Drawing.Font("黑体", 20F);
            this.LeftValueLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.LeftValueLabel.Location = new System.Drawing.Point(280, 4);
            this.LeftValueLabel.Name = "LeftValueLabel";
            this.LeftValueLabel.Size = new System.Drawing.Size(68, 27);
            this.LeftValueLabel.TabIndex = 19;
            this.LeftValueLabel.Text = "1000";
            // 
            // LeftLabel
            // 
            this.LeftLabel.AutoSize = true;
            this.LeftLabel.Font = new System.Drawing.Font("黑体", 14F);
            this.LeftLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.LeftLabel.Location = new System.Drawing.Point(193, 8);
            this.LeftLabel.Name = "LeftLabel";
            this.LeftLabel.Size = new System.Drawing.Size(59, 19);
            this.LeftLabel.TabIndex = 18;
            this.LeftLabel.Text = "剩余:";
            // 
            // TotalValueLabel
            // 
            this.TotalValueLabel.AutoSize = true;
            this.TotalValueLabel.BackColor = System.Drawing.Color.CadetBlue;
            this.TotalValueLabel.Font = new System.Drawing.Font("黑体", 20F);
            this.TotalValueLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.TotalValueLabel.Location = new System.Drawing.Point(462, 4);
            this.TotalValueLabel.Name = "TotalValueLabel";
            this.TotalValueLabel.Size = new System.Drawing.Size(68, 27);
            this.TotalValueLabel.TabIndex = 17;
            this.TotalValueLabel.Text = "1000";
            // 
            // UsedValueLabel
            // 
            this.UsedValueLabel.AutoSize = true;
            this.UsedValueLabel.BackColor = System.Drawing.Color.Brown;
            this.UsedValueLabel.Font = new System.Drawing.Font("黑体", 20F);
            this.UsedValueLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.UsedValueLabel.Location = new System.Drawing.Point(96, 4);
            this.UsedValueLabel.Name = "UsedValueLabel";
            this.UsedValueLabel.Size = new System.Drawing.Size(26, 27);
            this.UsedValueLabel.TabIndex = 16;
            this.UsedValueLabel.Text = "0";
            // 
            // TotalLabel
            // 
            this.TotalLabel.AutoSize = true;
            this.TotalLabel.Font = new System.Drawing.Font("黑体", 14F);
            this.TotalLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.TotalLabel.Location = new System.Drawing.Point(382, 8);
            this.TotalLabel.Name = "TotalLabel";
            this.TotalLabel.Size = new System.Drawing.Size(59, 19);
            this.TotalLabel.TabIndex = 15;
            this.TotalLabel.Text = "总计:";
            // 
            // UsedLabel
            // 
            this.UsedLabel.AutoSize = true;
            this.UsedLabel.Font = new System.Drawing.Font("黑体", 14F);
            this.UsedLabel.ForeColor = System.Drawing.Color.Cornsilk;
            this.UsedLabel.Location = new System.Drawing.Point(32, 8);
            this.UsedLabel.Name = "UsedLabel";
            this.UsedLabel.Size = new System.Drawing.Size(59, 19);
            this.UsedLabel.TabIndex = 14;
            this.UsedLabel.Text = "已用:";
            // 
            // ConnectionButton
            // 
            this.ConnectionButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.ConnectionButton.Font = new System.Drawing.Font("黑体", 12F);
            this.ConnectionButton.ForeColor = System.Drawing.Color.Cornsilk;
            this.ConnectionButton.Location = new System.Drawing.Point(658, 110);
            this.ConnectionButton.Name = "ConnectionButton";
            this.ConnectionButton.Size = new System.Drawing.Size(107, 40);
            this.ConnectionButton.TabIndex = 13;
            this.ConnectionButton.Text = "连接";
            this.ConnectionButton.UseVisualStyleBackColor = false;
            this.ConnectionButton.Click += new System.EventHandler(this.ConnectionButton_Click);
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 115200;
            this.serialPort1.WriteBufferSize = 256;
            this.serialPort1.WriteTimeout = 200;
            this.serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort1_DataReceived);
            // 
            // Index0
            // 
            this.Index0.FillWeight = 49.0081F;
            this.Index0.HeaderText = "序号";
            this.Index0.Name = "Index0";
            this.Index0.ReadOnly = true;
            this.Index0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TestTime
            // 
            this.TestTime.FillWeight = 83.75636F;
            this.TestTime.HeaderText = "测试时间";
            this.TestTime.Name = "TestTime";
            this.TestTime.ReadOnly = true;
            this.TestTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CurrentGears
            // 
            this.CurrentGears.FillWeight = 104.3089F;
            this.CurrentGears.HeaderText = "档位(A)";
            this.CurrentGears.Name = "CurrentGears";
            this.CurrentGears.ReadOnly = true;
            this.CurrentGears.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Duration
            // 
            this.Duration.FillWeight = 104.3089F;
            this.Duration.HeaderText = "时长(S)";
            this.Duration.Name = "Duration";
            this.Duration.ReadOnly = true;
            this.Duration.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CurrentValue
            // 
            this.CurrentValue.FillWeight = 104.3089F;
            this.CurrentValue.HeaderText = "电流值(A)";
            this.CurrentValue.Name = "CurrentValue";
            this.CurrentValue.ReadOnly = true;
            this.CurrentValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ResistorValue
            // 
            this.ResistorValue.FillWeight = 104.3089F;
            this.ResistorValue.HeaderText = "电阻值";
            this.ResistorValue.Name = "ResistorValue";
            this.ResistorValue.ReadOnly = true;
            this.ResistorValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form";
            this.Text = "手持式回路电阻测试仪";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button LastButton;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button FirstButton;
        private System.Windows.Forms.Button ConnectionButton;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label TestRecordLabel;
        private System.Windows.Forms.Label UsedLabel;
        private System.Windows.Forms.Label TotalLabel;
        private System.Windows.Forms.Label UsedValueLabel;
        private System.Windows.Forms.Label TotalValueLabel;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ComboBox comports;
        /// <summary>
        /// Set up in InitializeComponent at 115200 baud with a 200 ms write timeout; a write that
        /// cannot finish in time throws.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Code writes cells by position: 0 index, 1 time, 2 gear, 3 duration, 4 current, 5
        /// resistance, so column order must not change.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView;
        /// <summary>
        /// Its text must always keep the "current/total" form, starting as "1/10", because the
        /// paging buttons split it on '/'.
        /// </summary>
        private System.Windows.Forms.Label nowPageValue;
        private System.Windows.Forms.Label nowPage;
        private System.Windows.Forms.Label LeftLabel;
        private System.Windows.Forms.Label LeftValueLabel;
        private System.Windows.Forms.Button ExportData;
        private System.Windows.Forms.Button ClearButton;
        private System.Windows.Forms.Button ResetButton;
        /// <summary>
        /// Index0 through ResistorValue are added in this order, matching the cell positions the
        /// form code writes.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Index0;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentGears;
        private System.Windows.Forms.DataGridViewTextBoxColumn Duration;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ResistorValue;
    }
}
