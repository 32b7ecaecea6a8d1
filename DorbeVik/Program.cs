/*
 * Starts the Windows Forms application on an STA thread, enables visual styles, selects GDI text
 * rendering and runs MainForm.
 */
using System;
using System.Windows.Forms;

namespace DorbeVik
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
  
}
