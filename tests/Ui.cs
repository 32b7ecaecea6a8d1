using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DorbeVik.Tests
{
    /// <summary>
    /// Runs the program's window as Program does, on a simulated reader of the test's own.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// A reader on every listed serial port, AUTO, USB and TCP:localhost, with an
        /// ISO 14443-A card answering two APDUs.
        /// </summary>
        public static List<string> ReaderLines()
        {
            List<string> lines = SerialPort.GetPortNames().Select(p => "port = " + p).ToList();
            lines.AddRange(new[] {
                "port = AUTO", "port = USB", "port = TCP:localhost",
                "firmware = CYMEREL test 1.0", "settings = 4A", "features = 1a2",
                "chipinfo = 88 01 02 03 0A", "chipid = 1A 2B 3C 4D",
                "card = 1 04 A1 B2 C3", "ats = 05 78 80 70 02",
                "apdu = 00A4040002 3F00 : 6F 00 90 00",
                "apdu = 00CA000000 : 41 42 43 90 00" });
            return lines;
        }

        /// <summary>
        /// Points the SpringProx stand-in at a reader file holding these lines.
        /// </summary>
        public static void SetReader(IEnumerable<string> lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "dorbevik-tests-reader.txt");
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("SPROX_READER", path);
        }

        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// Windows Forms under Mono sends the calls of every thread to the first thread that made
        /// a window, so all tests run their windows on this one thread, which has no
        /// synchronization context of its own, as Program's Main has.
        /// </summary>
        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs body on the windows' thread. A message box that the job shows is closed, so that
        /// no test waits on one. The windows are closed after, and the port that the program had
        /// saved is put back.
        /// </summary>
        public static void Run(Action body)
        {
            Exception error = null;
            string savedPort = MainForm.ReadSettingString("COM", null);
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
                        {
                            closer.Tick += (s, e) =>
                            {
                                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                                {
                                    box.Close();
                                }
                            };
                            closer.Start();
                            try
                            {
                                body();
                            }
                            finally
                            {
                                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                                {
                                    form.Close();
                                }
                                SavePort(savedPort);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Creates and shows the main window after saving port as the last one used (null: none).
        /// </summary>
        public static MainForm Start(string savedPort = null)
        {
            SavePort(savedPort);
            MainForm form = new MainForm();
            form.Show();
            Pump(() => false, 100);
            return form;
        }

        /// <summary>
        /// Saves the port as MainForm does, under the program's product key (null: none).
        /// </summary>
        private static void SavePort(string port)
        {
            if (port != null)
            {
                MainForm.WriteSettingString("COM", port);
            }
            else
            {
                string product = typeof(MainForm).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\VeldaNix\\" + product, true))
                {
                    key?.DeleteValue("COM", false);
                }
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static string Status(MainForm form)
        {
            return Find<StatusStrip>(form, "statusStrip1").Items["StatusLabel"].Text;
        }

        /// <summary>
        /// Runs the message loop until done answers true, or the time is over; returns done's
        /// last answer.
        /// </summary>
        public static bool Pump(Func<bool> done, int timeoutMs = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Connects with the Auto-detect setting.
        /// </summary>
        public static void Connect(MainForm form)
        {
            Find<RadioButton>(form, "rdAutoDetect").Checked = true;
            Find<Button>(form, "btnTestCommunication").PerformClick();
        }
    }
}
