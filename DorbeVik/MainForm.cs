/*
 * A Windows Forms front end for a contactless card reader. On load it reads the last used port
 * from the per-user registry, lists the system's COM ports, preselects the matching connection
 * option and shows the native library's path and version. The connect button opens a Reader on the
 * port that SetReaderPort builds from the radio buttons, fills in the device data and saves the
 * port for the next launch. Contactless polling and APDU scripts each run on a background thread.
 * Those threads report back only through setInformationFromThread, which runs each update on the
 * UI thread through the context captured at construction.
 */
namespace DorbeVik
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using NLog;
    using NLog.Targets;
    using NLog.Config;
    using SpringProxAPI;

    public partial class MainForm : Form
    {
        /// <summary>
        /// One logger shared by every instance; its file target and level are changed at run time
        /// by SetDebugFile and BtnSetDebugLevelClick.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The main connection: it is rebuilt on each connect, queried for device data, and its
        /// ReaderDialog loop runs on ReaderThread while polling is active.
        /// </summary>
        private Reader reader;
        /// <summary>
        /// Polling thread. It is ended cooperatively through reader.runThread, with Abort as the
        /// fallback after a 100 ms grace period.
        /// </summary>
        private Thread ReaderThread;
        /// <summary>
        /// Kept across script runs and released only by UnConnectScriptReader, so that at most one
        /// exists per connection.
        /// </summary>
        private ElriRo.Classes.Reader scriptReader;
        /// <summary>
        /// True from a script's start until the user stops it, its thread reports JobFinished, or
        /// the connection is closed; it decides whether the script button starts or stops.
        /// </summary>
        private bool ScriptRunning;
        /// <summary>
        /// UI-thread context used by setInformationFromThread to marshal worker updates.
        /// </summary>
        private SynchronizationContext ctx;
        private bool DebugMode;
        /// <summary>
        /// Mirrors the polling button's state; it is flipped before StartPolling or StopPolling is
        /// called.
        /// </summary>
        private bool PollingRunning;
        /// <summary>
        /// Set once a saved port has been matched to a COM port or to one of the USB, AUTO or TCP
        /// forms; SetDefaultPort uses it to decide whether any option needs checking.
        /// </summary>
        private bool ComPortAssigned;
        /// <summary>
        /// Maps each combo box display text, as "name : description", back to the bare port name
        /// that Reader needs.
        /// </summary>
        private Dictionary<String, String> ComPortsList = new Dictionary<String, String>();
        /// <summary>
        /// The port string handed to Reader: "AUTO", "USB", a COM port name or "TCP:" plus a host.
        /// Empty means nothing has been chosen yet.
        /// </summary>
        private String ReaderPort = "";
        /// <summary>
        /// The saved port read from the registry at load; it can hold any of the forms that
        /// ReaderPort can hold.
        /// </summary>
        private String defaultComPort = "";

        public MainForm()
        {
            this.InitializeComponent();
            // Captured after InitializeComponent because Windows Forms installs its
            // synchronization context on the UI thread once the first control is created; before
            // that, Current can be null.
            this.ctx = SynchronizationContext.Current;
        }

        /*
         *
         * Define the port's reader thanks to the user's parameter
         *
         */
        private Boolean SetReaderPort()
        {
            logger.Trace("Set Reader Port");

            // The options are checked in a fixed order, and the first checked one with usable
            // input wins. When nothing valid is found, ReaderPort keeps its previous value and
            // false is returned.
            if (rdAutoDetect.Checked)
            {
                this.ReaderPort = "AUTO";
                return true;
            }

            if (rdUsbDirect.Checked)
            {
                this.ReaderPort = "USB";
                return true;
            }

            // Serial communication
            if (rdSerial.Checked && !chkOtherSerialPort.Checked)
            {
                // A selected item whose text is missing from ComPortsList falls through to the
                // failure return. An example is a combo box filled by other means.
                if (cbSerialPorts.SelectedIndex != -1)
                {
                    String portText = cbSerialPorts.GetItemText(cbSerialPorts.SelectedItem);
                    if (this.ComPortsList.ContainsKey(portText))
                    {
                        this.ReaderPort = this.ComPortsList[portText];
                        return true;
                    }
                }
            }
            else
            {
                if (rdSerial.Checked && chkOtherSerialPort.Checked)
                {
                    // The text is checked after trimming but stored as typed. For example, "COM7"
                    // typed with "Other" checked gives ReaderPort "COM7".
                    if (!txtSerialOther.Text.Trim().Equals(""))
                    {
                        this.ReaderPort = txtSerialOther.Text;
                        return true;
                    }
                }
                else
                {
                    if (rdTcp.Checked)
                    {
                        // TCP
                        if (!txtDomain.Text.Trim().Equals(""))
                        {
                            // The host is trimmed and prefixed, so "  host  " becomes "TCP:host".
                            this.ReaderPort = "TCP:" + txtDomain.Text.Trim();
                            return true;
                        }
                    }
                }
            }

            logger.Debug("Can't find a valid connection parameter");
            return false;
        }

        /*
         *
         * Open VeldaNix's web site
         *
         */
        void WwwVeldanixLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the address with the shell's default handler.
            System.Diagnostics.Process.Start("http://www.veldanix.com");
        }

        /*
         *
         * Show explaination for the features read from the reader
         *
         */
        void BtnExplainClick(object sender, EventArgs e)
        {
            logger.Trace("Explain features");
            // The dialog is modeless, so each click opens another window that decodes the hex
            // feature string currently shown.
            FeaturesList dlg = new FeaturesList();
            dlg.SetFeatures(this.txtProductFeatures.Text.Trim());
            dlg.Show();
        }

        /*
         *
         * List all COM port on the system.
         *
         */
        private void ListSystemComPorts()
        {
            logger.Trace("List System Com Ports");

            int index = 0;
            int defaultIndex = 0;
            String portText = "";

            List<Win32DeviceMgmt.DeviceInfo> list = Win32DeviceMgmt.GetAllCOMPorts();
            foreach (Win32DeviceMgmt.DeviceInfo info in list)
            {
                portText = info.name + " : " + info.description;
                // Dictionary.Add needs every display text to be distinct; each one maps back to
                // the bare port name.
                this.ComPortsList.Add(portText, info.name);
                this.cbSerialPorts.Items.Add(portText);

                // Setting rdSerial here raises its CheckedChanged, which finds no selected item
                // yet. The SelectedIndex assignment after the loop raises SelectedIndexChanged,
                // and that call resolves ReaderPort from the list.
                if (!String.IsNullOrEmpty(this.defaultComPort) && info.name.Equals(this.defaultComPort)) 
                {
                    this.ComPortAssigned = true;
                    this.ReaderPort = this.defaultComPort;
                    this.rdSerial.Checked = true;
                    defaultIndex = index;
                }

                index++;
            }

            if (this.ComPortAssigned)
            {
                this.cbSerialPorts.SelectedIndex = defaultIndex;
            }

            // index counts the listed ports, so zero means the lookup returned no COM ports at
            // all.
            if (index == 0)
            {
                String msg = "Error, we were unable to list COM ports on your computer";
                logger.Debug(msg);
                MessageBox.Show(msg);
            }
        }

        /*
         *
         * Load SpringProx DLL's location
         *
         */
        private void LoadDllLocation()
        {
            logger.Trace("Load DLL location");
            // Shows where the library is expected, next to the executable; the file is not checked
            // for existence.
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            this.txtDllLocation.Text = Path.Combine(directory, "springprox.dll");
        }

        /*
         *
         * Load SpringProx DLL's version
         *
         */
        private void LoadDllVersion()
        {
            logger.Trace("Load DLL Version");

            try
            {
                // Any exception from the native call is shown in the version box instead of the
                // version, so the form still loads.
                this.txtDllVersion.Text = SpringProxAPI.SPROX.GetLibrary();
            }
            catch (Exception e)
            {
                this.txtDllVersion.Text = "Error : " + e.Message;
            }
        }

        /*
         *
         * Change NLog's configuration and the path where you create the log file
         *
         */
        private void SetDebugFile()
        {
            logger.Trace("Set Debug File");
            // GetTempPath returns a path ending in a separator, so plain concatenation gives a
            // file directly inside the temp folder.
            String tempPath = Path.GetTempPath() + "csbdebug.log";
            this.txtDebugPath.Text = tempPath;

            // Redirects the target named "logfile" in the loaded NLog configuration to the temp
            // path shown in txtDebugPath.
            FileTarget target = NLog.LogManager.Configuration.FindTargetByName("logfile") as NLog.Targets.FileTarget;
            target.FileName = NLog.Layouts.Layout.FromString(tempPath);
        }

        /*
         *
         * Set default port thanks to the Registry value
         *
         */
        private void SetDefaultPort()
        {
            logger.Trace("Set Default Port");
            // A COM port matched during listing only needs ReaderPort rebuilt from the already
            // selected radio button and combo item.
            if (this.ComPortAssigned)
            {
                this.SetReaderPort();
            }
            else
            {
                if (!String.IsNullOrEmpty(this.defaultComPort))
                {
                    // Comparisons are on the trimmed, upper-cased value, so a saved "usb" or
                    // "Auto" also selects its radio button.
                    if (this.defaultComPort.Trim().ToUpper().Equals("USB"))
                    {
                        this.rdUsbDirect.Checked = true;
                        this.ComPortAssigned = true;
                    }
                    else
                    {
                        if (this.defaultComPort.Trim().ToUpper().Equals("AUTO"))
                        {
                            this.rdAutoDetect.Checked = true;
                            this.ComPortAssigned = true;
                        }
                        else
                        {
                            if (this.defaultComPort.Trim().ToUpper().StartsWith("TCP:"))
                            {
                                this.rdTcp.Checked = true;
                                this.ComPortAssigned = true;
                                this.txtDomain.Text = this.defaultComPort.Replace("TCP:", "");
                            }
                        }
                    }

                    if (this.ComPortAssigned)
                    {
                        // SetReaderPort then rebuilds ReaderPort from the checked control. For
                        // TCP, "TCP:" plus the trimmed domain box replaces the raw saved value.
                        this.ReaderPort = this.defaultComPort;
                        SetReaderPort();
                    }
                }
            }
        }

        /*
         *
         * Get value from assembly attribute
         *
         */
        private string GetAssemblyAttribute<T>(Func<T, string> value) where T : Attribute
        {
            // When the assembly lacks attribute T, the selector receives null.
            T attribute = (T)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(T));
            return value(attribute);
        }

        /*
         *
         * Set version information 
         *
         */
        private void SetVersionInformation()
        {
            logger.Trace("Set Version Information");
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            String productVersion = myFileVersionInfo.ProductVersion;

            // Appends to the designer title, so the version is shown after the application name.
            this.Text += " - Version " + productVersion;
            this.StatusLabel.Text = "Not connected";
            this.lblVersion.Text = "DorbeVik v" + productVersion;

            lblCopyright.Text = this.GetAssemblyAttribute<AssemblyCopyrightAttribute>(a => a.Copyright);
        }

        /*
         *
         * Event when main form is loaded
         *
         */
        void MainFormLoad(object sender, EventArgs e)
        {
            logger.Trace("Main Form Load");
            this.SetVersionInformation();
            // Must run before ListSystemComPorts, which compares each port name with this saved
            // value. SetDefaultPort then relies on the ComPortAssigned flag that the listing sets.
            this.defaultComPort = ReadSettingString("COM", "");
            this.ListSystemComPorts();
            this.SetDefaultPort();
            this.LoadDllLocation();
            this.LoadDllVersion();
            this.SetDebugFile();

            if (this.cbDebugLevel.Items.Count > 0)
            {
                // Selects the first entry ("Off") so the level combo never starts with no
                // selection.
                this.cbDebugLevel.SelectedIndex = 0;
            }
        }

        /*
         *
         * Event when user check Auto detect radio button
         *
         */
        void RdAutoDetectCheckedChanged(object sender, EventArgs e)
        {
            // The three radio handlers and the combo handler all recompute ReaderPort. A radio
            // switch raises CheckedChanged on both the old and the new button, so this runs twice
            // per switch.
            this.SetReaderPort();
        }

        /*
         *
         * Event when user change USB Direct radio button
         *
         */
        void RdUsbDirectCheckedChanged(object sender, EventArgs e)
        {
            this.SetReaderPort();
        }

        /*
         *
         * Event when user change Serial's radio button value
         *
         */
        void RdSerialCheckedChanged(object sender, EventArgs e)
        {
            this.SetReaderPort();
        }

        /*
         *
         * Event when user select a serial port in the combo box 
         *
         */
        void CbSerialPortsSelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetReaderPort();
        }

        /*
         *
         * Set reader configuration thanks to the firmware info
         *
         */
        private void SetReaderConfiguration()
        {
            logger.Trace("Set Reader Configuration");

            UInt32 infos = 0;
            Int16 retCode = 0;
            String protocol = "Unknown protocol";
            String channel = "Unknow channel";
            String baudrate = "Unkown baudrate";

            // ReaderGetDeviceSettings packs the settings into bit fields; nothing is appended to
            // the status when it returns non-zero.
            retCode = SPROX.ReaderGetDeviceSettings(ref infos);
            if (retCode == 0)
            {
                logger.Debug("We succeed to get reader's configuration");

                // The low two bits select the protocol. For example, infos 0x4A gives 2 here
                // ("Fast Binary"), 0x40 for the channel bits ("USB") and 0x08 for the speed bit
                // ("115200bps").
                UInt32 protocolInfo = infos & 3;
                switch (protocolInfo)
                {
                    case 0:
                        protocol = "OSI";
                        break;
                    case 1:
                        protocol = "ASCII";
                        break;
                    case 2:
                        protocol = "Fast Binary";
                        break;
                    case 3:
                        protocol = "Binary bus";
                        break;
                    default:
                        break;
                }

                // Bits 5 and 6 select the link type.
                UInt32 channelInfo = infos & 0x0060;
                switch (channelInfo)
                {
                    case 0:
                        channel = "RS232/RS422";
                        break;
                    case 0x0020:
                        channel = "RS485";
                        break;
                    case 0x0040:
                        channel = "USB";
                        break;
                    case 0x0060:
                        channel = "TCP";
                        break;
                    default:
                        break;
                }

                // Bit 3 alone selects between the two serial speeds.
                UInt32 baudrateInfo = infos & 0x08;
                switch (baudrateInfo)
                {
                    case 0:
                        baudrate = "38400bps";
                        break;
                    case 0x08:
                        baudrate = "115200bps";
                        break;
                    default:
                        break;
                }

                // Appends to the status text, so it must run after the "Connected with" text has
                // been set.
                this.StatusLabel.Text += " - " + protocol + " - " + channel + " - " + baudrate;

            }
        }

        /*
         *
         * Set device data (product name, features, chip set information) 
         *
         */
        private void SetDeviceData()
        {
            logger.Trace("Set Device Data");

            UInt32 infos = 0;
            Int16 retCode = 0;

            // Cleared first, so a failed call leaves its box empty rather than showing the
            // previous device's value.
            this.txtProductName.Text = this.txtProductFeatures.Text = this.txtChipsetInfo.Text = this.txtChipsetId.Text = "";

            this.txtProductName.Text = SPROX.ReaderGetFirmware();

            retCode = SPROX.ReaderGetFeatures(ref infos);
            if (retCode == 0)
            {
                // Shown as uppercase hex without padding, so 255 becomes "FF"; the Explain dialog
                // receives this text.
                this.txtProductFeatures.Text = infos.ToString("X");
            }

            byte[] chipinfo = new byte[5];
            byte[] chipid = new byte[4];
            // Fills five info bytes and four ID bytes; the boxes are filled only on success.
            retCode = SPROX.ReaderGetRc500Id(chipinfo, chipid);
            if (retCode == 0)
            {

                // Uses the helper on the connected reader instance to format the bytes.
                this.txtChipsetInfo.Text = this.reader.ArrayToHex(chipinfo, 5, false, true);
                this.txtChipsetId.Text = this.reader.ArrayToHex(chipid, 4, false, true);
            }
        }

        /*
         *
         * Function to test communication to the CYMEREL
         *
         */
        void BtnTestCommunicationClick(object sender, EventArgs e)
        {
            logger.Trace("Test Communication");

            // A placeholder with an empty port exists only so IsConnected can be read on the first
            // click; a real Reader replaces it below.
            if (this.reader == null)
            {
                this.reader = new Reader("");
            }

            if (!this.reader.IsConnected)
            {
                // We are not connected
                String error = "";

                Cursor.Current = Cursors.WaitCursor;
                Thread.Sleep(100);

                // First we have to test and define the com port/port to use
                if (!this.SetReaderPort())
                {
                    error = "Error, please verify your connection settings";
                    MessageBox.Show(error);
                    logger.Debug(error);
                    Cursor.Current = Cursors.Default;
                    return;
                }

                if (this.ReaderPort.Trim().Equals(""))
                {
                    error = "Error, please select a port to use for the reader";
                    logger.Debug(error);
                    MessageBox.Show(error);
                    Cursor.Current = Cursors.Default;
                    return;
                }

                StatusLabel.Text = "Connecting to " + this.ReaderPort;
                // A new Reader is made on each connect, so a port change since the last connection
                // takes effect.
                this.reader = new Reader(this.ReaderPort);

                if (!this.reader.Connect())
                {
                    error = "Error while connecting to the reader : " + this.reader.LastError;
                    logger.Debug(error);
                    MessageBox.Show(error);
                    StatusLabel.Text = "Error while connecting with " + this.ReaderPort;
                    Cursor.Current = Cursors.Default;
                    return;
                }

                this.StatusLabel.Text = "";
                Cursor.Current = Cursors.Default;
                this.StatusLabel.Text = "Connected with : " + this.ReaderPort;

                this.SetReaderConfiguration();
                this.SetDeviceData();

                // Saved only after a successful connection, so the next launch preselects a port
                // that worked.
                WriteSettingString("COM", this.ReaderPort);

                logger.Trace("Successfully connected with port " + this.ReaderPort);

                this.btnTestCommunication.Text = "Disconnect";
                // These buttons need an open device and are disabled again on disconnect.
                this.btnContactLessPolling.Enabled = true;
                this.btnRunScript.Enabled = true;
                this.btnExplain.Enabled = true;
            }
            else
            {
                // We are disconnected
                if (this.PollingRunning)
                {
                    // Polling is stopped before the reader is closed, so its loop is not left
                    // using a closed device.
                    this.StopPolling();
                    this.PollingRunning = false;
                }
                logger.Trace("Unconnect");
                this.txtProductName.Text = this.txtProductFeatures.Text = this.txtChipsetInfo.Text = this.txtChipsetId.Text = "";
                this.StatusLabel.Text = "Not connected";
                Cursor.Current = Cursors.WaitCursor;
                this.btnTestCommunication.Text = "Test communication";
                Cursor.Current = Cursors.Default;
                this.reader.UnConnect();
                // Also releases the script reader and resets the script button, since the script
                // has its own device handle.
                this.UnConnectScriptReader();

                this.btnContactLessPolling.Enabled = false;
                this.btnRunScript.Enabled = false;
                this.btnExplain.Enabled = false;
            }
        }

        /*
         *
         * Function when the form is closing
         * 
         */
        void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // The script reader is released first; its own close stops its device use.
            this.UnConnectScriptReader();
            if (this.reader != null && this.reader.IsConnected)
            {
                // Asks the polling loop to end. The pause below lets it do so before Abort is
                // used, and the reader is closed once the loop no longer uses it.
                this.reader.runThread = false;

                Thread.Sleep(100);

                if (this.ReaderThread != null && this.ReaderThread.IsAlive)
                {
                    // Fallback for a loop that did not see runThread turn false within the pause.
                    this.ReaderThread.Abort();
                }
                this.reader.UnConnect();
            }
        }

        /*
         *
         * Function when called from the reader's thread to show on UI
         * Only one action presently
         *
         */
        public void setInformationFromThread(UiAction uiAction)
        {
            logger.Trace("Set information from reader's thread");
            // Send is synchronous: the worker thread waits until the UI thread has run the
            // callback, so consecutive calls keep their order on screen.
            this.ctx.Send(
                new SendOrPostCallback((object state) =>
                {
                    switch (uiAction.Action)
                    {
                        case UiAction.ActionCode.SetCardUid:
                            // An empty ActionString just clears the card label; otherwise the
                            // label shows both strings on two lines.
                            this.lblOutput.Text = "";
                            if (uiAction.ActionString.Length > 0)
                            {
                                this.lblOutput.Text = uiAction.ActionString;
                                this.lblOutput.Text += System.Environment.NewLine + uiAction.SecondActionString;
                            }
                            break;
                        case UiAction.ActionCode.SetSelectionColor:
                            // Text appended from here on takes this color.
                            this.rtbScriptOutput.SelectionStart = this.rtbScriptOutput.TextLength;
                            this.rtbScriptOutput.SelectionColor = uiAction.ActionColor;
                            break;
                        case UiAction.ActionCode.AddTextToOutput:
                            this.rtbScriptOutput.AppendText(uiAction.ActionString);
                            break;
                        case UiAction.ActionCode.JobFinished:
                            // Sent by the script's thread when it ends on its own, so the button
                            // returns to starting a script.
                            this.ScriptRunning = false;
                            this.btnRunScript.Text = "Run script";
                            break;
                        default:
                            MessageBox.Show("Thread called UI with an unknown action");
                            break;
                    }
                }), null);
        }

        /*
         *
         * Function to change active debug button
         * 
         */
        void BtnActiveDebugClick(object sender, EventArgs e)
        {
            logger.Trace("Activate of de activate debug's mode");
            // Only toggles the label and the visibility of the level controls; the file target
            // itself was already set at load.
            this.DebugMode = !this.DebugMode;

            if (this.DebugMode)
            {
                this.btnActiveDebug.Text = "Desactivate debug file";
            }
            else
            {
                this.btnActiveDebug.Text = "Activate debug file";
            }

            this.btnSetDebugLevel.Visible = this.DebugMode;
            this.lblDebugLevel.Visible = this.DebugMode;
            this.cbDebugLevel.Visible = this.DebugMode;
        }

        /*
         *
         * Function when button set debug level is pressed
         * 
         */
        void BtnSetDebugLevelClick(object sender, EventArgs e)
        {
            logger.Trace("Change debug level");
            if (this.cbDebugLevel.SelectedIndex >= 0)
            {
                // The combo texts match NLog level names, so "Warn" maps to LogLevel.Warn.
                LogLevel newLevel = LogLevel.FromString(this.cbDebugLevel.SelectedItem.ToString());
                logger.Trace("Debug level set to : " + newLevel.ToString());
                // Only the first logging rule in the configuration is changed; the level is added
                // to it, and levels already enabled stay on.
                LoggingRule rule = LogManager.Configuration.LoggingRules[0];
                rule.EnableLoggingForLevel(newLevel);
                // Loggers that already exist keep their levels until they are reconfigured.
                LogManager.ReconfigExistingLoggers();
            }
        }

        /*
         *
         * Function when domain textbox is clicked: check TCP radio button
         * 
         */
        void TxtDomainClick(object sender, EventArgs e)
        {
            this.rdTcp.Checked = true;
        }

        /*
         *
         * Function when click on combobox list : check serial radio button
         * 
         */
        void CbSerialPortsMouseClick(object sender, MouseEventArgs e)
        {
            if (!this.rdSerial.Checked)
            {
                this.rdSerial.Checked = true;
            }
        }

        /*
         *
         * Function to start/stop the contactless polling 
         * 
         */
        void BtnContactLessPollingClick(object sender, EventArgs e)
        {
            logger.Trace("Contactless Polling");

            this.lblOutput.Text = "";
            // Toggled first; the new value chooses between starting and stopping.
            this.PollingRunning = !this.PollingRunning;

            if (this.PollingRunning)
            {
                this.StartPolling();
            }
            else
            {
                this.StopPolling();
            }
        }

        /*
         *
         * Start the pooling function with thread
         * 
         */
        void StartPolling()
        {
			String error = "";
			
            logger.Trace("Start polling");

            if (string.IsNullOrWhiteSpace(this.ReaderPort.Trim()))
            {
				error = "Please select a COM port to use in the settings menu";
                logger.Debug(error);
                MessageBox.Show(error);
                return;
            }

            if (this.reader == null || !this.reader.IsConnected)
            {
				error = "Error, reader is not open";
                logger.Debug(error);
                MessageBox.Show(error);
                return;
            }

            this.btnContactLessPolling.Text = "Terminate pooling";

            // Set before the thread starts, so the loop does not see a stale false from a previous
            // stop and exit at once.
            this.reader.runThread = true;
            this.ReaderThread = new Thread(() => reader.ReaderDialog(this));
            // A background thread does not keep the process alive after the form closes.
            this.ReaderThread.IsBackground = true;
            this.ReaderThread.Start();
            logger.Trace("Reader's thread is started");
        }

        /*
         *
         * Stop the pooling function with thread
         * 
         */
        void StopPolling()
        {
            logger.Trace("Stop polling");

            this.btnContactLessPolling.Text = "Contactless pooling";
            // Without a reader or a port there is no loop to stop, but the button text is still
            // reset.
            if (this.reader == null || this.ReaderPort.Trim().Equals(""))
            {
                return;
            }

            this.reader.runThread = false;

            Thread.Sleep(100);

            // Abort is used only when the loop has not ended within the 100 ms pause.
            if (this.ReaderThread != null && this.ReaderThread.IsAlive)
            {
                this.ReaderThread.Abort();
            }

            // Runs an update that the thread queued before it ended, so that it can't come after
            // the clearing below.
            Application.DoEvents();
            this.lblOutput.Text = "";
        }

        /*
         *
         * Function to run the APDU script on the card, or to stop it while it waits for a card
         * 
         */
        void BtnRunScriptClick(object sender, EventArgs e)
        {
            logger.Trace("Run script");

            if (this.ScriptRunning)
            {
                // Clearing runThread asks the script loop to end; the button is reset at once,
                // without waiting for JobFinished.
                this.scriptReader.runThread = false;
                this.ScriptRunning = false;
                this.btnRunScript.Text = "Run script";
                return;
            }

            if (this.PollingRunning)
            {
                // The polling loop and the script do not run at the same time.
                this.StopPolling();
                this.PollingRunning = false;
            }

            // One script reader per connection: a replaced one would close the device from its
            // finalizer.
            if (this.scriptReader == null)
            {
                this.scriptReader = new ElriRo.Classes.Reader(this.ReaderPort);
            }

            // Options are copied on each run, so edits between runs take effect without a new
            // reader.
            this.scriptReader.Script = this.txtScript.Text;
            this.scriptReader.StopOnError = this.chkStopOnError.Checked;
            this.scriptReader.HexFormat = this.chkHexFormat.Checked;
            this.scriptReader.AsciiFormat = this.chkAsciiFormat.Checked;
            this.scriptReader.Answer78164Format = this.chkAnswer78164Format.Checked;

            if (!this.scriptReader.Connect())
            {
                String error = "Error while connecting to the reader : " + this.scriptReader.LastError;
                logger.Debug(error);
                MessageBox.Show(error);
                return;
            }

            this.ScriptRunning = true;
            this.btnRunScript.Text = "Stop script";
            // The thread gets this local copy, so UnConnectScriptReader setting the field to null
            // does not affect a running script.
            ElriRo.Classes.Reader script = this.scriptReader;
            script.runThread = true;
            Thread scriptThread = new Thread(() => script.ReaderDialog(this));
            scriptThread.IsBackground = true;
            scriptThread.Start();
            logger.Trace("Script's thread is started");
        }

        /*
         *
         * Stop the script's reader, which closes the device
         * 
         */
        void UnConnectScriptReader()
        {
            if (this.scriptReader != null)
            {
                this.scriptReader.UnConnect();
                this.scriptReader = null;
            }
            // Reset even when there was no reader, so the button always returns to its idle text.
            this.ScriptRunning = false;
            this.btnRunScript.Text = "Run script";
        }

        /*
         *
         * Function when "other serial port" textbox value is changed
         * 
         */
        void TxtSerialOtherTextChanged(object sender, EventArgs e)
        {
            // Typing a port name selects both the serial option and the "Other" box. This also
            // raises the handlers that recompute ReaderPort.
            if (!this.chkOtherSerialPort.Checked)
            {
                this.chkOtherSerialPort.Checked = true;
            }

            if (!this.rdSerial.Checked)
            {
                this.rdSerial.Checked = true;
            }
        }

        /*
         *
         * Function when user click on box combo
         * 
         */
        void CbSerialPortsClick(object sender, EventArgs e)
        {
            if (!this.rdSerial.Checked)
            {
                this.rdSerial.Checked = true;
            }
        }

        /*
         *
         * Function to read value from Registry
         * 
         */
        public static string ReadSettingString(string name, string default_value)
        {
            string ret = default_value;

            try
            {
                // The key is opened read-only under a name that includes the application's product
                // name. If the key does not exist, OpenSubKey returns null and the call on it
                // throws; that exception, like one from a non-string value, falls through to the
                // default value.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\VeldaNix\\" + Application.ProductName, false))
                {
                    ret = (string)key.GetValue(name, default_value);
                }
            }
            catch (Exception)
            {
                // Nothing to do, return default value at the end
            }
            return ret;
        }

        /*
         *
         * Function to write in registry
         * 
         */
        public static void WriteSettingString(String name, string value)
        {
            try
            {
                // CreateSubKey opens the key or creates it, writable. Any failure is ignored, so
                // the only effect is that no port is preselected next time.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\VeldaNix\\" + Application.ProductName))
                {
                    key.SetValue(name, value);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
