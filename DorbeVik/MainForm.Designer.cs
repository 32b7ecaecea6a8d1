namespace DorbeVik
{
    partial class MainForm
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
            // components stays null when no designer component needs disposal.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtDllVersion = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDllLocation = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbDebugLevel = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.rdTcp = new System.Windows.Forms.RadioButton();
            this.btnSetDebugLevel = new System.Windows.Forms.Button();
            this.lblDebugLevel = new System.Windows.Forms.Label();
            this.btnTestCommunication = new System.Windows.Forms.Button();
            this.btnActiveDebug = new System.Windows.Forms.Button();
            this.txtDebugPath = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSerialOther = new System.Windows.Forms.TextBox();
            this.chkOtherSerialPort = new System.Windows.Forms.CheckBox();
            this.cbSerialPorts = new System.Windows.Forms.ComboBox();
            this.rdSerial = new System.Windows.Forms.RadioButton();
            this.rdUsbDirect = new System.Windows.Forms.RadioButton();
            this.rdAutoDetect = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtChipsetId = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtChipsetInfo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnExplain = new System.Windows.Forms.Button();
            this.txtProductFeatures = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wwwVeldanix = new System.Windows.Forms.LinkLabel();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.VeldanixLogo = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblOutput = new System.Windows.Forms.Label();
            this.btnContactLessPolling = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkStopOnError = new System.Windows.Forms.CheckBox();
            this.chkHexFormat = new System.Windows.Forms.CheckBox();
            this.chkAsciiFormat = new System.Windows.Forms.CheckBox();
            this.chkAnswer78164Format = new System.Windows.Forms.CheckBox();
            this.btnRunScript = new System.Windows.Forms.Button();
            this.txtScript = new System.Windows.Forms.TextBox();
            this.rtbScriptOutput = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VeldanixLogo)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtDllVersion);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtDllLocation);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(580, 73);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SpringProx API release info";
            // 
            // txtDllVersion
            // 
            this.txtDllVersion.Location = new System.Drawing.Point(140, 44);
            this.txtDllVersion.Name = "txtDllVersion";
            this.txtDllVersion.ReadOnly = true;
            this.txtDllVersion.Size = new System.Drawing.Size(436, 20);
            this.txtDllVersion.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Version :";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Location of springprox.dll :";
            // 
            // txtDllLocation
            // 
            this.txtDllLocation.Location = new System.Drawing.Point(140, 20);
            this.txtDllLocation.Name = "txtDllLocation";
            this.txtDllLocation.ReadOnly = true;
            this.txtDllLocation.Size = new System.Drawing.Size(436, 20);
            this.txtDllLocation.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbDebugLevel);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.txtDomain);
            this.groupBox2.Controls.Add(this.rdTcp);
            this.groupBox2.Controls.Add(this.btnSetDebugLevel);
            this.groupBox2.Controls.Add(this.lblDebugLevel);
            this.groupBox2.Controls.Add(this.btnTestCommunication);
            this.groupBox2.Controls.Add(this.btnActiveDebug);
            this.groupBox2.Controls.Add(this.txtDebugPath);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtSerialOther);
            this.groupBox2.Controls.Add(this.chkOtherSerialPort);
            this.groupBox2.Controls.Add(this.cbSerialPorts);
            this.groupBox2.Controls.Add(this.rdSerial);
            this.groupBox2.Controls.Add(this.rdUsbDirect);
            this.groupBox2.Controls.Add(this.rdAutoDetect);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(5, 82);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(580, 252);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "CYMEREL device assignment";
            // 
            // cbDebugLevel
            // 
            this.cbDebugLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDebugLevel.FormattingEnabled = true;
            this.cbDebugLevel.Items.AddRange(new object[] {
            "Off",
            "Trace",
            "Debug",
            "Info",
            "Warn",
            "Error",
            "Fatal"});
            this.cbDebugLevel.Location = new System.Drawing.Point(356, 196);
            this.cbDebugLevel.Name = "cbDebugLevel";
            this.cbDebugLevel.Size = new System.Drawing.Size(68, 21);
            this.cbDebugLevel.TabIndex = 18;
            this.cbDebugLevel.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(80, 80);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Domain or IP:";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(160, 76);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(168, 20);
            this.txtDomain.TabIndex = 16;
            this.txtDomain.Click += new System.EventHandler(this.TxtDomainClick);
            // 
            // rdTcp
            // 
            this.rdTcp.AutoSize = true;
            this.rdTcp.Location = new System.Drawing.Point(8, 78);
            this.rdTcp.Name = "rdTcp";
            this.rdTcp.Size = new System.Drawing.Size(46, 17);
            this.rdTcp.TabIndex = 15;
            this.rdTcp.TabStop = true;
            this.rdTcp.Text = "TCP";
            this.rdTcp.UseVisualStyleBackColor = true;
            // 
            // btnSetDebugLevel
            // 
            this.btnSetDebugLevel.Location = new System.Drawing.Point(440, 168);
            this.btnSetDebugLevel.Name = "btnSetDebugLevel";
            this.btnSetDebugLevel.Size = new System.Drawing.Size(136, 28);
            this.btnSetDebugLevel.TabIndex = 14;
            this.btnSetDebugLevel.Text = "Change debug level";
            this.btnSetDebugLevel.UseVisualStyleBackColor = true;
            this.btnSetDebugLevel.Visible = false;
            this.btnSetDebugLevel.Click += new System.EventHandler(this.BtnSetDebugLevelClick);
            // 
            // lblDebugLevel
            // 
            this.lblDebugLevel.AutoSize = true;
            this.lblDebugLevel.Location = new System.Drawing.Point(356, 176);
            this.lblDebugLevel.Name = "lblDebugLevel";
            this.lblDebugLevel.Size = new System.Drawing.Size(70, 13);
            this.lblDebugLevel.TabIndex = 12;
            this.lblDebugLevel.Text = "Debug level :";
            this.lblDebugLevel.Visible = false;
            // 
            // btnTestCommunication
            // 
            this.btnTestCommunication.Location = new System.Drawing.Point(460, 20);
            this.btnTestCommunication.Name = "btnTestCommunication";
            this.btnTestCommunication.Size = new System.Drawing.Size(116, 28);
            this.btnTestCommunication.TabIndex = 11;
            this.btnTestCommunication.Text = "Test communication";
            this.btnTestCommunication.UseVisualStyleBackColor = true;
            this.btnTestCommunication.Click += new System.EventHandler(this.BtnTestCommunicationClick);
            // 
            // btnActiveDebug
            // 
            this.btnActiveDebug.Location = new System.Drawing.Point(440, 200);
            this.btnActiveDebug.Name = "btnActiveDebug";
            this.btnActiveDebug.Size = new System.Drawing.Size(136, 28);
            this.btnActiveDebug.TabIndex = 8;
            this.btnActiveDebug.Text = "Activate debug file";
            this.btnActiveDebug.UseVisualStyleBackColor = true;
            this.btnActiveDebug.Click += new System.EventHandler(this.BtnActiveDebugClick);
            // 
            // txtDebugPath
            // 
            this.txtDebugPath.Enabled = false;
            this.txtDebugPath.Location = new System.Drawing.Point(8, 196);
            this.txtDebugPath.Name = "txtDebugPath";
            this.txtDebugPath.ReadOnly = true;
            this.txtDebugPath.Size = new System.Drawing.Size(340, 20);
            this.txtDebugPath.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Debug File path :";
            // 
            // txtSerialOther
            // 
            this.txtSerialOther.Location = new System.Drawing.Point(480, 128);
            this.txtSerialOther.Name = "txtSerialOther";
            this.txtSerialOther.Size = new System.Drawing.Size(88, 20);
            this.txtSerialOther.TabIndex = 5;
            this.txtSerialOther.TextChanged += new System.EventHandler(this.TxtSerialOtherTextChanged);
            // 
            // chkOtherSerialPort
            // 
            this.chkOtherSerialPort.AutoSize = true;
            this.chkOtherSerialPort.Location = new System.Drawing.Point(480, 108);
            this.chkOtherSerialPort.Name = "chkOtherSerialPort";
            this.chkOtherSerialPort.Size = new System.Drawing.Size(58, 17);
            this.chkOtherSerialPort.TabIndex = 4;
            this.chkOtherSerialPort.Text = "Other :";
            this.chkOtherSerialPort.UseVisualStyleBackColor = true;
            // 
            // cbSerialPorts
            // 
            this.cbSerialPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSerialPorts.FormattingEnabled = true;
            this.cbSerialPorts.Location = new System.Drawing.Point(8, 128);
            this.cbSerialPorts.Name = "cbSerialPorts";
            this.cbSerialPorts.Size = new System.Drawing.Size(460, 21);
            this.cbSerialPorts.TabIndex = 3;
            this.cbSerialPorts.SelectedIndexChanged += new System.EventHandler(this.CbSerialPortsSelectedIndexChanged);
            this.cbSerialPorts.Click += new System.EventHandler(this.CbSerialPortsClick);
            this.cbSerialPorts.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CbSerialPortsMouseClick);
            // 
            // rdSerial
            // 
            this.rdSerial.AutoSize = true;
            this.rdSerial.Location = new System.Drawing.Point(8, 107);
            this.rdSerial.Name = "rdSerial";
            this.rdSerial.Size = new System.Drawing.Size(152, 17);
            this.rdSerial.TabIndex = 2;
            this.rdSerial.TabStop = true;
            this.rdSerial.Text = "Serial communication port :";
            this.rdSerial.UseVisualStyleBackColor = true;
            this.rdSerial.CheckedChanged += new System.EventHandler(this.RdSerialCheckedChanged);
            // 
            // rdUsbDirect
            // 
            this.rdUsbDirect.AutoSize = true;
            this.rdUsbDirect.Location = new System.Drawing.Point(8, 49);
            this.rdUsbDirect.Name = "rdUsbDirect";
            this.rdUsbDirect.Size = new System.Drawing.Size(206, 17);
            this.rdUsbDirect.TabIndex = 1;
            this.rdUsbDirect.TabStop = true;
            this.rdUsbDirect.Text = "USB direct access (FTDI D2XX driver)";
            this.rdUsbDirect.UseVisualStyleBackColor = true;
            this.rdUsbDirect.CheckedChanged += new System.EventHandler(this.RdUsbDirectCheckedChanged);
            // 
            // rdAutoDetect
            // 
            this.rdAutoDetect.AutoSize = true;
            this.rdAutoDetect.Location = new System.Drawing.Point(8, 20);
            this.rdAutoDetect.Name = "rdAutoDetect";
            this.rdAutoDetect.Size = new System.Drawing.Size(80, 17);
            this.rdAutoDetect.TabIndex = 0;
            this.rdAutoDetect.TabStop = true;
            this.rdAutoDetect.Text = "Auto-detect";
            this.rdAutoDetect.UseVisualStyleBackColor = true;
            this.rdAutoDetect.CheckedChanged += new System.EventHandler(this.RdAutoDetectCheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtChipsetId);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtChipsetInfo);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.btnExplain);
            this.groupBox3.Controls.Add(this.txtProductFeatures);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.txtProductName);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(5, 338);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(580, 92);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "CYMEREL device data";
            // 
            // txtChipsetId
            // 
            this.txtChipsetId.Location = new System.Drawing.Point(420, 44);
            this.txtChipsetId.Name = "txtChipsetId";
            this.txtChipsetId.ReadOnly = true;
            this.txtChipsetId.Size = new System.Drawing.Size(88, 20);
            this.txtChipsetId.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(420, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Chipset ID :";
            // 
            // txtChipsetInfo
            // 
            this.txtChipsetInfo.Location = new System.Drawing.Point(324, 44);
            this.txtChipsetInfo.Name = "txtChipsetInfo";
            this.txtChipsetInfo.ReadOnly = true;
            this.txtChipsetInfo.Size = new System.Drawing.Size(88, 20);
            this.txtChipsetInfo.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(324, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Chipset info :";
            // 
            // btnExplain
            // 
            this.btnExplain.Enabled = false;
            this.btnExplain.Location = new System.Drawing.Point(516, 44);
            this.btnExplain.Name = "btnExplain";
            this.btnExplain.Size = new System.Drawing.Size(56, 24);
            this.btnExplain.TabIndex = 4;
            this.btnExplain.Text = "Explain";
            this.btnExplain.UseVisualStyleBackColor = true;
            this.btnExplain.Click += new System.EventHandler(this.BtnExplainClick);
            // 
            // txtProductFeatures
            // 
            this.txtProductFeatures.Location = new System.Drawing.Point(252, 44);
            this.txtProductFeatures.Name = "txtProductFeatures";
            this.txtProductFeatures.ReadOnly = true;
            this.txtProductFeatures.Size = new System.Drawing.Size(64, 20);
            this.txtProductFeatures.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(252, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Features :";
            // 
            // txtProductName
            // 
            this.txtProductName.Location = new System.Drawing.Point(12, 44);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.ReadOnly = true;
            this.txtProductName.Size = new System.Drawing.Size(236, 20);
            this.txtProductName.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(137, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Product name and version :";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 646);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(590, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(22, 17);
            this.StatusLabel.Text = "Ok";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.wwwVeldanix);
            this.panel1.Controls.Add(this.lblCopyright);
            this.panel1.Controls.Add(this.lblVersion);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 602);
            this.panel1.Margin = new System.Windows.Forms.Padding(5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(590, 44);
            this.panel1.TabIndex = 6;
            // 
            // wwwVeldanix
            // 
            this.wwwVeldanix.AutoSize = true;
            this.wwwVeldanix.Location = new System.Drawing.Point(320, 24);
            this.wwwVeldanix.Name = "wwwVeldanix";
            this.wwwVeldanix.Size = new System.Drawing.Size(106, 13);
            this.wwwVeldanix.TabIndex = 4;
            this.wwwVeldanix.TabStop = true;
            this.wwwVeldanix.Text = "www.veldanix.com";
            this.wwwVeldanix.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WwwVeldanixLinkClicked);
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Location = new System.Drawing.Point(12, 24);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(42, 13);
            this.lblCopyright.TabIndex = 3;
            this.lblCopyright.Text = "Version";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(12, 4);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(83, 13);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "DorbeVik v4.00";
            // 
            // VeldanixLogo
            // 
            this.VeldanixLogo.Dock = System.Windows.Forms.DockStyle.Top;
            this.VeldanixLogo.Image = ((System.Drawing.Image)(resources.GetObject("VeldanixLogo.Image")));
            this.VeldanixLogo.Location = new System.Drawing.Point(0, 0);
            this.VeldanixLogo.Name = "VeldanixLogo";
            this.VeldanixLogo.Size = new System.Drawing.Size(590, 56);
            this.VeldanixLogo.TabIndex = 0;
            this.VeldanixLogo.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 56);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 256F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 192F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(590, 736);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblOutput);
            this.groupBox4.Controls.Add(this.btnContactLessPolling);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(5, 434);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(580, 108);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Test CYMEREL with contactless cards";
            // 
            // lblOutput
            // 
            this.lblOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOutput.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblOutput.Location = new System.Drawing.Point(12, 24);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(428, 48);
            this.lblOutput.TabIndex = 1;
            // 
            // btnContactLessPolling
            // 
            this.btnContactLessPolling.Enabled = false;
            this.btnContactLessPolling.Location = new System.Drawing.Point(456, 36);
            this.btnContactLessPolling.Name = "btnContactLessPolling";
            this.btnContactLessPolling.Size = new System.Drawing.Size(116, 24);
            this.btnContactLessPolling.TabIndex = 0;
            this.btnContactLessPolling.Text = "Contactless polling";
            this.btnContactLessPolling.UseVisualStyleBackColor = true;
            this.btnContactLessPolling.Click += new System.EventHandler(this.BtnContactLessPollingClick);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkStopOnError);
            this.groupBox5.Controls.Add(this.chkHexFormat);
            this.groupBox5.Controls.Add(this.chkAsciiFormat);
            this.groupBox5.Controls.Add(this.chkAnswer78164Format);
            this.groupBox5.Controls.Add(this.btnRunScript);
            this.groupBox5.Controls.Add(this.txtScript);
            this.groupBox5.Controls.Add(this.rtbScriptOutput);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox5.Location = new System.Drawing.Point(5, 546);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(580, 188);
            this.groupBox5.TabIndex = 7;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Run an APDU script on a contactless card";
            // 
            // chkStopOnError
            // 
            this.chkStopOnError.AutoSize = true;
            this.chkStopOnError.Location = new System.Drawing.Point(12, 20);
            this.chkStopOnError.Name = "chkStopOnError";
            this.chkStopOnError.Size = new System.Drawing.Size(88, 17);
            this.chkStopOnError.TabIndex = 0;
            this.chkStopOnError.Text = "Stop on error";
            this.chkStopOnError.UseVisualStyleBackColor = true;
            // 
            // chkHexFormat
            // 
            this.chkHexFormat.AutoSize = true;
            this.chkHexFormat.Location = new System.Drawing.Point(112, 20);
            this.chkHexFormat.Name = "chkHexFormat";
            this.chkHexFormat.Size = new System.Drawing.Size(84, 17);
            this.chkHexFormat.TabIndex = 1;
            this.chkHexFormat.Text = "HEX output";
            this.chkHexFormat.UseVisualStyleBackColor = true;
            // 
            // chkAsciiFormat
            // 
            this.chkAsciiFormat.AutoSize = true;
            this.chkAsciiFormat.Location = new System.Drawing.Point(208, 20);
            this.chkAsciiFormat.Name = "chkAsciiFormat";
            this.chkAsciiFormat.Size = new System.Drawing.Size(88, 17);
            this.chkAsciiFormat.TabIndex = 2;
            this.chkAsciiFormat.Text = "ASCII output";
            this.chkAsciiFormat.UseVisualStyleBackColor = true;
            // 
            // chkAnswer78164Format
            // 
            this.chkAnswer78164Format.AutoSize = true;
            this.chkAnswer78164Format.Location = new System.Drawing.Point(308, 20);
            this.chkAnswer78164Format.Name = "chkAnswer78164Format";
            this.chkAnswer78164Format.Size = new System.Drawing.Size(120, 17);
            this.chkAnswer78164Format.TabIndex = 3;
            this.chkAnswer78164Format.Text = "ISO 7816-4 answers";
            this.chkAnswer78164Format.UseVisualStyleBackColor = true;
            // 
            // btnRunScript
            // 
            this.btnRunScript.Enabled = false;
            this.btnRunScript.Location = new System.Drawing.Point(456, 16);
            this.btnRunScript.Name = "btnRunScript";
            this.btnRunScript.Size = new System.Drawing.Size(116, 24);
            this.btnRunScript.TabIndex = 4;
            this.btnRunScript.Text = "Run script";
            this.btnRunScript.UseVisualStyleBackColor = true;
            this.btnRunScript.Click += new System.EventHandler(this.BtnRunScriptClick);
            // 
            // txtScript
            // 
            this.txtScript.AcceptsReturn = true;
            this.txtScript.Location = new System.Drawing.Point(12, 44);
            this.txtScript.Multiline = true;
            this.txtScript.Name = "txtScript";
            this.txtScript.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtScript.Size = new System.Drawing.Size(220, 136);
            this.txtScript.TabIndex = 5;
            // 
            // rtbScriptOutput
            // 
            this.rtbScriptOutput.Location = new System.Drawing.Point(240, 44);
            this.rtbScriptOutput.Name = "rtbScriptOutput";
            this.rtbScriptOutput.ReadOnly = true;
            this.rtbScriptOutput.Size = new System.Drawing.Size(332, 136);
            this.rtbScriptOutput.TabIndex = 6;
            this.rtbScriptOutput.Text = "";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(590, 860);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.VeldanixLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "VeldaNix - DorbeVik";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VeldanixLogo)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox VeldanixLogo;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Item order matters: MainFormLoad selects index 0, "Off", and BtnSetDebugLevelClick
        /// parses each name with LogLevel.FromString.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDebugLevel;
        /// <summary>
        /// Unlike the other connection radio buttons it has no CheckedChanged handler, so checking
        /// it does not refresh ReaderPort. That happens when connecting.
        /// </summary>
        private System.Windows.Forms.RadioButton rdTcp;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel;
        private System.Windows.Forms.Button btnSetDebugLevel;
        private System.Windows.Forms.Label lblDebugLevel;
        private System.Windows.Forms.LinkLabel wwwVeldanix;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Written from the polling thread only through setInformationFromThread.
        /// </summary>
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.Button btnContactLessPolling;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox chkStopOnError;
        private System.Windows.Forms.CheckBox chkHexFormat;
        private System.Windows.Forms.CheckBox chkAsciiFormat;
        private System.Windows.Forms.CheckBox chkAnswer78164Format;
        /// <summary>
        /// Runs txtScript on the card with ElriRo.Classes.Reader; pressed again while the script
        /// waits for a card, it stops it.
        /// </summary>
        private System.Windows.Forms.Button btnRunScript;
        private System.Windows.Forms.TextBox txtScript;
        /// <summary>
        /// The script's transcript, written from its thread only through setInformationFromThread.
        /// </summary>
        private System.Windows.Forms.RichTextBox rtbScriptOutput;
        private System.Windows.Forms.Button btnTestCommunication;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtChipsetInfo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtChipsetId;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtProductName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtProductFeatures;
        private System.Windows.Forms.Button btnExplain;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDebugPath;
        private System.Windows.Forms.Button btnActiveDebug;
        private System.Windows.Forms.RadioButton rdAutoDetect;
        private System.Windows.Forms.RadioButton rdUsbDirect;
        private System.Windows.Forms.RadioButton rdSerial;
        private System.Windows.Forms.ComboBox cbSerialPorts;
        private System.Windows.Forms.CheckBox chkOtherSerialPort;
        /// <summary>
        /// Its TextChanged handler checks the "Other" box and the serial radio button.
        /// </summary>
        private System.Windows.Forms.TextBox txtSerialOther;
        private System.Windows.Forms.TextBox txtDllLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDllVersion;
    }
}
