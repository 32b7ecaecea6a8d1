using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NLog;
using Xunit;

namespace DorbeVik.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Status suffix that follows the port in "Connected with : &lt;port&gt;" while the reader
        /// file keeps its default settings line; the device data test swaps that line for "settings
        /// = 61" and expects another suffix.
        /// </summary>
        private const string Settings = " - Fast Binary - USB - 115200bps";

        [Fact]
        public void StartFillsTheWindow()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                // Started from another folder, the program still finds its own file's version.
                string folder = Environment.CurrentDirectory;
                Environment.CurrentDirectory = Path.GetTempPath();
                MainForm form;
                // The working folder is process-wide, so it is put back in finally even when
                // starting the window throws; otherwise every later test would run from the temp
                // folder.
                try
                {
                    form = Ui.Start();
                }
                finally
                {
                    Environment.CurrentDirectory = folder;
                }

                // The version in the expected title is a literal here, so it has to change along
                // with the program's version.
                Assert.Equal("VeldaNix - DorbeVik - Version 4.00", form.Text);
                Assert.Equal("Not connected", Ui.Status(form));
                // The version box shows whatever the library reports, so the expected value is
                // taken from GetLibrary rather than written out.
                Assert.Equal(SpringProxAPI.SPROX.GetLibrary(), Ui.Find<TextBox>(form, "txtDllVersion").Text);
                Assert.Equal(Path.Combine(Path.GetTempPath(), "csbdebug.log"), Ui.Find<TextBox>(form, "txtDebugPath").Text);
            });
        }

        [Fact]
        public void PortListShowsTheMachinesPortsAndSelectsTheSavedOne()
        {
            Ui.SetReader(Ui.ReaderLines());
            // The port names are read before the callback so the expected list is the machine's
            // own; on a machine with no serial ports, the serial half is skipped and only the TCP
            // start is checked.
            string[] ports = SerialPort.GetPortNames();
            Ui.Run(() =>
            {
                if (ports.Length > 0)
                {
                    MainForm form = Ui.Start(ports.Last());
                    ComboBox list = Ui.Find<ComboBox>(form, "cbSerialPorts");
                    // Each item reads "<port> : <description>", so cutting at the first " : "
                    // gives back the names, which must match SerialPort's list in the same order.
                    Assert.Equal(ports, list.Items.Cast<string>().Select(item => item.Substring(0, item.IndexOf(" : "))));
                    Assert.True(Ui.Find<RadioButton>(form, "rdSerial").Checked);
                    // The last port was passed to Ui.Start, so that port must be the one selected
                    // in the list.
                    Assert.StartsWith(ports.Last() + " : ", (string)list.SelectedItem);
                    Ui.Find<Button>(form, "btnTestCommunication").PerformClick();
                    Assert.Equal("Connected with : " + ports.Last() + Settings, Ui.Status(form));
                    form.Close();
                }

                // Passed "TCP:localhost", the window must come up on the TCP setting with only the
                // host, without the prefix, in the domain box.
                MainForm tcp = Ui.Start("TCP:localhost");
                Assert.True(Ui.Find<RadioButton>(tcp, "rdTcp").Checked);
                Assert.Equal("localhost", Ui.Find<TextBox>(tcp, "txtDomain").Text);
            });
        }

        [Fact]
        public void ConnectShowsTheReaderAndDisconnectClearsIt()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Button connect = Ui.Find<Button>(form, "btnTestCommunication");

                Ui.Connect(form);
                // With no setting changed, the connection uses AUTO and saves it as the COM
                // setting.
                Assert.Equal("Connected with : AUTO" + Settings, Ui.Status(form));
                Assert.True(Ui.Find<Button>(form, "btnContactLessPolling").Enabled);
                Assert.True(Ui.Find<Button>(form, "btnExplain").Enabled);
                Assert.Equal("AUTO", MainForm.ReadSettingString("COM", ""));

                // A second click on the same button disconnects: the button switches between
                // connecting and disconnecting, and disconnecting empties the reader fields and
                // disables the reader buttons again.
                connect.PerformClick();
                Assert.Equal("Not connected", Ui.Status(form));
                Assert.Equal("", Ui.Find<TextBox>(form, "txtProductName").Text);
                Assert.False(Ui.Find<Button>(form, "btnContactLessPolling").Enabled);
                Assert.False(Ui.Find<Button>(form, "btnExplain").Enabled);
                Assert.Equal("Test communication", connect.Text);
            });
        }

        [Fact]
        public void ConnectTakesThePortFromTheChosenSetting()
        {
            // The extra port line lets the stub's ReaderOpen accept /dev/other, since it opens
            // only ports named in a port line of the file.
            Ui.SetReader(Ui.ReaderLines().Concat(new[] { "port = /dev/other" }));
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Button connect = Ui.Find<Button>(form, "btnTestCommunication");
                // Each check connects, reads the status and disconnects again, so the next setting
                // starts from "Not connected" and the click after it connects instead of
                // disconnecting.
                Action<string> connectsWith = port =>
                {
                    connect.PerformClick();
                    Assert.Equal("Connected with : " + port + Settings, Ui.Status(form));
                    connect.PerformClick();
                };

                Ui.Find<RadioButton>(form, "rdUsbDirect").Checked = true;
                connectsWith("USB");

                // Typing in the Other box is enough to check the serial radio button.
                Ui.Find<TextBox>(form, "txtSerialOther").Text = "/dev/other";
                Assert.True(Ui.Find<RadioButton>(form, "rdSerial").Checked);
                connectsWith("/dev/other");

                // The "Other" box stays checked, but TCP is the chosen setting now.
                Ui.Find<RadioButton>(form, "rdTcp").Checked = true;
                // The spaces around the host are trimmed, giving "TCP:localhost" in the status.
                Ui.Find<TextBox>(form, "txtDomain").Text = " localhost ";
                connectsWith("TCP:localhost");

                // No host: nothing to connect with, and the message box says so.
                Ui.Find<TextBox>(form, "txtDomain").Text = " ";
                connect.PerformClick();
                Assert.Equal("Not connected", Ui.Status(form));
            });
        }

        [Fact]
        public void ConnectReportsAPortTheReaderDoesNotAnswerOn()
        {
            Ui.SetReader(Ui.ReaderLines());
            // An empty port fails before the library is called, with the Reader's own message and
            // no error code.
            Reader blank = new Reader("");
            Assert.False(blank.Connect());
            Assert.Equal("Error, COM port not set", blank.LastError);

            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Ui.Find<TextBox>(form, "txtSerialOther").Text = "/dev/nothing";
                Ui.Find<Button>(form, "btnTestCommunication").PerformClick();
                Assert.Equal("Error while connecting with /dev/nothing", Ui.Status(form));
                Assert.False(Ui.Find<Button>(form, "btnContactLessPolling").Enabled);
            });

            // Outside the window the same failure carries the stub's code: /dev/nothing is in no
            // port line, so ReaderOpen returns ERR_NO_READER and the Reader stays unconnected.
            Reader reader = new Reader("/dev/nothing");
            Assert.False(reader.Connect());
            Assert.Equal("Error while opening the COM port /dev/nothing, error code : " + SpringProxAPI.SPROX.ERR_NO_READER, reader.LastError);
            Assert.False(reader.IsConnected);
        }

        [Fact]
        public void DeviceDataShowsTheReadersFirmwareFeaturesAndChipset()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Ui.Connect(form);
                // These fields come from the reader file's firmware, features, chipinfo and chipid
                // lines; chip bytes are shown as hex pairs, each followed by a space.
                Assert.Equal("CYMEREL test 1.0", Ui.Find<TextBox>(form, "txtProductName").Text);
                Assert.Equal("1A2", Ui.Find<TextBox>(form, "txtProductFeatures").Text);
                Assert.Equal("88 01 02 03 0A ", Ui.Find<TextBox>(form, "txtChipsetInfo").Text);
                Assert.Equal("1A 2B 3C 4D ", Ui.Find<TextBox>(form, "txtChipsetId").Text);
                // Disconnect first, because otherwise the Connect below would press the same
                // button and disconnect instead.
                Ui.Find<Button>(form, "btnTestCommunication").PerformClick();

                // An older firmware without features, on another protocol, channel and speed.
                Ui.SetReader(Ui.ReaderLines().Where(l => !l.StartsWith("features")).Select(l => l == "settings = 4A" ? "settings = 61" : l));
                Ui.Connect(form);
                Assert.Equal("Connected with : AUTO - ASCII - TCP - 38400bps", Ui.Status(form));
                // With no features line, the stub's GetWord returns ERR_NOT_SUPPORTED; the
                // features box stays empty while the firmware name still shows.
                Assert.Equal("", Ui.Find<TextBox>(form, "txtProductFeatures").Text);
                Assert.Equal("CYMEREL test 1.0", Ui.Find<TextBox>(form, "txtProductName").Text);
            });
        }

        [Fact]
        public void ExplainListsTheFeatures()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Ui.Connect(form);
                Ui.Find<Button>(form, "btnExplain").PerformClick();
                // The Explain button opens a FeaturesList, which is found among the open forms;
                // Single fails if none or more than one is open.
                FeaturesList dialog = Application.OpenForms.OfType<FeaturesList>().Single();
                string text = Ui.Find<Label>(dialog, "ExplainList").Text;
                // 0x1A2: ISO 15693, GemCore, ASCII
                Assert.Equal(new[] { "Explanation", "- ISO 15693", "- GemCore smartcard reader", "Supported communication protocols :", "- OSI 3964", "- ASCII", "" },
                    text.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                dialog.Close();

                // Builds the dialog directly from a chosen features text rather than through the
                // Explain button, so that texts the reader file can't give, such as empty or
                // non-hex ones, can be tried.
                Func<string, FeaturesList> explain = features =>
                {
                    FeaturesList list = new FeaturesList();
                    list.SetFeatures(features);
                    list.Show();
                    Ui.Pump(() => false, 300);
                    return list;
                };
                // An empty features text gives the firmware warning instead of a list.
                Assert.Contains("Warning : this version of the reader firmware", Ui.Find<Label>(explain(""), "ExplainList").Text);
                // USB and advanced headers, each over its classes.
                Assert.EndsWith("USB device capabilities :" + Environment.NewLine + "- HID class (keyboard emulation)" + Environment.NewLine
                    + "Advanced capabilities :" + Environment.NewLine + "- Galsatia specific functions" + Environment.NewLine,
                    Ui.Find<Label>(explain("0x2040000"), "ExplainList").Text);
                // Text that isn't hex: the error's message box, then the dialog closes.
                FeaturesList wrong = explain("G1");
                // After reporting non-hex text, the dialog closes itself, so the check is that it
                // ends up disposed.
                Assert.True(Ui.Pump(() => wrong.IsDisposed));
            });
        }

        [Fact]
        public void PollingShowsTheCardOnTheReader()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Ui.Connect(form);
                Button polling = Ui.Find<Button>(form, "btnContactLessPolling");
                Label output = Ui.Find<Label>(form, "lblOutput");

                polling.PerformClick();
                // The output begins with the card's UID in hex on a line of its own, followed by
                // the names for the card's family.
                Assert.True(Ui.Pump(() => output.Text.StartsWith("04A1B2C3" + Environment.NewLine + "ISO 14")));
                Assert.Contains("Type 2 and Type 4-A Tags", output.Text);

                // Removing the card line makes the stub's GetCard return ERR_NO_CARD; the polling,
                // still running, must show that message without another click, since the stub
                // rereads the file on every call.
                Ui.SetReader(Ui.ReaderLines().Where(l => !l.StartsWith("card")));
                Assert.True(Ui.Pump(() => output.Text.Trim() == "No card in the field"));

                // A second click stops polling: the output empties and the button gets its start
                // caption back.
                polling.PerformClick();
                Ui.Pump(() => false, 300);
                Assert.Equal("", output.Text);
                Assert.Equal("Contactless pooling", polling.Text);

                // The third click starts polling again; the thread field is read by reflection so
                // the test can check that closing the form ends the thread within two seconds.
                polling.PerformClick();
                Thread thread = (Thread)typeof(MainForm).GetField("ReaderThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.True(thread.IsAlive);
                form.Close();
                Assert.True(thread.Join(2000));
            });
        }

        [Fact]
        public void ChangeDebugLevelWritesThatLevelToTheDebugFile()
        {
            Ui.SetReader(Ui.ReaderLines());
            string debugFile = Path.Combine(Path.GetTempPath(), "csbdebug.log");
            // The log file is deleted first, so the assertions see only this run's lines.
            File.Delete(debugFile);
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Button activate = Ui.Find<Button>(form, "btnActiveDebug");
                ComboBox level = Ui.Find<ComboBox>(form, "cbDebugLevel");
                Button change = Ui.Find<Button>(form, "btnSetDebugLevel");
                // The level controls stay hidden until debugging is activated, and the level then
                // starts at Off.
                Assert.False(change.Visible);
                activate.PerformClick();
                Assert.True(change.Visible && level.Visible);
                Assert.Equal("Off", level.SelectedItem);

                try
                {
                    level.SelectedItem = "Debug";
                    change.PerformClick();
                    // No connection setting is chosen.
                    Ui.Find<Button>(form, "btnTestCommunication").PerformClick();
                    // Flush makes NLog write any buffered entries before the file is read.
                    LogManager.Flush();
                    string log = File.ReadAllText(debugFile);
                    Assert.Contains("DEBUG DorbeVik.MainForm Error, please verify your connection settings", log);
                    Assert.DoesNotContain("TRACE", log);
                }
                finally
                {
                    // NLog's configuration is shared by every test, so Debug logging is turned off
                    // again in finally; ReconfigExistingLoggers applies the change to loggers that
                    // already exist.
                    LogManager.Configuration.LoggingRules[0].DisableLoggingForLevel(LogLevel.Debug);
                    LogManager.ReconfigExistingLoggers();
                }

                // The same button hides the level controls again.
                activate.PerformClick();
                Assert.False(change.Visible || level.Visible);
            });
        }

        [Fact]
        public void ReaderShowsHexAndFamilyNames()
        {
            Reader reader = new Reader("");
            // The second argument limits how many bytes are shown: {0A, FF, 01} with 2 gives
            // "0AFF"; with both flags set, {0A, FF} comes out reversed with a space after each
            // byte, "FF 0A ".
            Assert.Equal("0AFF", reader.ArrayToHex(new byte[] { 0x0A, 0xFF, 0x01 }, 2));
            Assert.Equal("FF 0A ", reader.ArrayToHex(new byte[] { 0x0A, 0xFF }, 2, true, true));

            // The card line gives family 2 with UID 01 02 03 04, so the output starts with that
            // UID and ends with the family's name.
            Ui.SetReader(Ui.ReaderLines().Select(l => l.StartsWith("card") ? "card = 2 01 02 03 04" : l));
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Ui.Connect(form);
                Label output = Ui.Find<Label>(form, "lblOutput");
                Ui.Find<Button>(form, "btnContactLessPolling").PerformClick();
                Assert.True(Ui.Pump(() => output.Text.Length > 0));
                Assert.StartsWith("01020304" + Environment.NewLine, output.Text);
                Assert.EndsWith("Type 4-B Tags", output.Text);
            });
        }
    }
}
