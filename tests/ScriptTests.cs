/*
 * Runs scripts of APDUs from the window and checks the transcript that the output box shows.
 * RunScript sets the script text and the output check boxes, clicks Run, and waits until the
 * button's caption goes from "Stop script" back to "Run script". It then returns the text of the
 * output box. The stub answers only the commands that the reader file's apdu lines list, so each
 * test builds the reader lines it needs. Where a test calls RunScript several times on one window,
 * the calls share the same connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorbeVik.Tests
{
    public class ScriptTests
    {
        /// <summary>
        /// Connects, runs the script with the chosen outputs until the job is finished, and
        /// returns the transcript.
        /// </summary>
        private static string RunScript(MainForm form, string script, bool stopOnError = false, bool hex = false, bool ascii = false, bool answer78164 = false)
        {
            // Connects only while the Run button is disabled, so repeated calls reuse the existing
            // connection.
            if (!Ui.Find<Button>(form, "btnRunScript").Enabled)
            {
                Ui.Connect(form);
            }
            RichTextBox output = Ui.Find<RichTextBox>(form, "rtbScriptOutput");
            Button run = Ui.Find<Button>(form, "btnRunScript");
            // Cleared so that the returned text holds this run alone.
            output.Clear();
            Ui.Find<TextBox>(form, "txtScript").Text = script;
            Ui.Find<CheckBox>(form, "chkStopOnError").Checked = stopOnError;
            Ui.Find<CheckBox>(form, "chkHexFormat").Checked = hex;
            Ui.Find<CheckBox>(form, "chkAsciiFormat").Checked = ascii;
            Ui.Find<CheckBox>(form, "chkAnswer78164Format").Checked = answer78164;
            run.PerformClick();
            // The caption changes as soon as the click returns, which shows the script goes on
            // running afterwards; waiting for "Run script" marks its end.
            Assert.Equal("Stop script", run.Text);
            Assert.True(Ui.Pump(() => run.Text == "Run script"));
            return output.Text;
        }

        [Fact]
        public void ScriptRunsOnTheCard()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                // Spaces inside a command are allowed; hex output adds a "Received HEX" line after
                // each answer.
                string transcript = RunScript(form, "00A4040002 3F00\n00CA000000\n", hex: true);

                Assert.Equal("-----------------------------\nBeginning Script Execution...\n-----------------------------\n"
                    + "\nSending : 00 A4 04 00 02 3F 00\n => Success\n\nReceived HEX: 6F 00 90 00\n"
                    + "\nSending : 00 CA 00 00 00\n => Success\n\nReceived HEX: 41 42 43 90 00\n\n\n", transcript);
                RichTextBox output = Ui.Find<RichTextBox>(form, "rtbScriptOutput");
                // Selects the first occurrence of the text in the box and reads its color: sent
                // bytes blue, received bytes green, labels black.
                Func<string, Color> colorOf = text =>
                {
                    output.Select(transcript.IndexOf(text), text.Length);
                    return output.SelectionColor;
                };
                Assert.Equal(Color.Blue, colorOf("00 CA 00 00 00"));
                Assert.Equal(Color.Green, colorOf("41 42 43 90 00"));
                Assert.Equal(Color.Black, colorOf("Received HEX:"));
                // After the script, the polling output shows the card's UID too, and the Run
                // button is enabled again.
                Assert.StartsWith("04A1B2C3" + Environment.NewLine, Ui.Find<Label>(form, "lblOutput").Text);
                Assert.True(Ui.Find<Button>(form, "btnRunScript").Enabled);
            });
        }

        [Fact]
        public void ScriptRules()
        {
            List<string> reader = Ui.ReaderLines();
            // An answer of a single byte, used below for the status-word check.
            reader.Add("apdu = 00B0000000 : 90");
            Ui.SetReader(reader);
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();

                // Comments and blank lines are skipped, even inside a command continued with '\'.
                Assert.Contains("Sending : 00 A4 04 00 02 3F 00\n => Success",
                    RunScript(form, "# select\n00 A4 04 00 \\\n\n# the file\n02 3F 00\r\n"));

                // An odd length is an error; the script goes on, or stops with stop on error.
                string oddLength = RunScript(form, "00A40\n00CA000000\n");
                Assert.Contains("Error, problem with the length of your APDU, verify your code : 00A40\n", oddLength);
                Assert.Contains("Sending : 00 CA 00 00 00\n => Success", oddLength);
                // With stop on error, the command after the bad one is never sent.
                Assert.DoesNotContain("00 CA", RunScript(form, "00A40\n00CA000000\n", stopOnError: true));

                // A command that the card doesn't answer is a card error.
                string mute = SpringProxAPI.SPROX.GetErrorMessage(SpringProxAPI.SPROX.ERR_CARD_MUTE);
                // 00B0000010 has no apdu line, since only 00B0000000 does, so the stub's
                // Tcl_Exchange returns ERR_CARD_MUTE and the transcript shows that message and
                // code.
                string cardError = RunScript(form, "00B0000010\n00CA000000\n");
                Assert.Contains("Sending : 00 B0 00 00 10\nError, " + mute + ". Error code :  " + SpringProxAPI.SPROX.ERR_CARD_MUTE + "\n", cardError);
                Assert.Contains("Sending : 00 CA 00 00 00\n => Success", cardError);
                Assert.DoesNotContain("00 CA", RunScript(form, "00B0000010\n00CA000000\n", stopOnError: true));

                // ISO 7816-4 answers have a status word: one byte is too short.
                Assert.Contains("Card answer is too short (1) '00B0000000\n", RunScript(form, "00B0000000\n00CA000000\n", stopOnError: true, answer78164: true));
                // Without the ISO 7816-4 option, the same one-byte answer counts as a success.
                Assert.Contains(" => Success", RunScript(form, "00B0000000\n"));

                // ASCII shows the answer's printable bytes and a space for each other one.
                Assert.Contains("Received ASCII: ABC  \n", RunScript(form, "00CA000000\n", ascii: true));
            });
        }

        [Fact]
        public void ScriptActivatesTheCardByFamily()
        {
            // A family 2 card with an atqb line, so the stub's B_SelectAny and TclB_Attrib
            // succeed: GetCardAnswer needs both family 2 and that line.
            Ui.SetReader(Ui.ReaderLines().Select(l => l.StartsWith("card") ? "card = 2 01 02 03 04" : l)
                .Concat(new[] { "atqb = 50 01 02 03 04 00 00 00 00 00 00" }));
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                Assert.Contains("Sending : 00 CA 00 00 00\n => Success", RunScript(form, "00CA000000\n"));

                // A family that it can't activate: the reader tries again until the script is stopped.
                Ui.SetReader(Ui.ReaderLines().Select(l => l.StartsWith("card") ? "card = 4 01 02 03 04" : l));
                Button run = Ui.Find<Button>(form, "btnRunScript");
                RichTextBox output = Ui.Find<RichTextBox>(form, "rtbScriptOutput");
                output.Clear();
                run.PerformClick();
                // The message appears at least twice in a row, which shows the retries.
                Assert.True(Ui.Pump(() => output.Text.StartsWith("Error, unknown card familyError, unknown card family")));
                // Only this second click ends the retrying and brings back the Run caption.
                run.PerformClick();
                Assert.Equal("Run script", run.Text);
            });
        }

        [Fact]
        public void DisconnectReleasesTheScriptsReader()
        {
            Ui.SetReader(Ui.ReaderLines());
            Ui.Run(() =>
            {
                MainForm form = Ui.Start();
                RunScript(form, "00CA000000\n");
                Button connect = Ui.Find<Button>(form, "btnTestCommunication");
                connect.PerformClick();
                // Disconnecting disables the Run button as well.
                Assert.False(Ui.Find<Button>(form, "btnRunScript").Enabled);

                // The next connection is on USB only. The script's old reader, once collected,
                // must not close it.
                Ui.SetReader(Ui.ReaderLines().Where(l => l != "port = AUTO"));
                Ui.Find<RadioButton>(form, "rdUsbDirect").Checked = true;
                connect.PerformClick();
                // Collecting and waiting for finalizers makes any finalizer of the script's old
                // reader run now, while the new connection is open; polling and a script
                // afterwards must still work.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Label output = Ui.Find<Label>(form, "lblOutput");
                Ui.Find<Button>(form, "btnContactLessPolling").PerformClick();
                Assert.True(Ui.Pump(() => output.Text.StartsWith("04A1B2C3")));

                Assert.Contains("Sending : 00 CA 00 00 00\n => Success", RunScript(form, "00CA000000\n"));
            });
        }
    }
}
