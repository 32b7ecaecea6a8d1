/*
 * Turns a hexadecimal feature word reported by the reader into a readable capability list shown in
 * a fixed dialog. The caller passes the string through SetFeatures before the form is shown,
 * because the Load handler reads it once to build the label text. Each known bit that is set adds
 * one line, under group headers. An empty string shows a warning and leaves the value at zero, so
 * only the fixed protocol lines appear.
 */
using System;
using System.Windows.Forms;

namespace DorbeVik
{
	/// <summary>
	/// Description of FeaturesList.
	/// </summary>
	public partial class FeaturesList : Form
	{
		private System.Windows.Forms.Label ExplainList;
		private System.Windows.Forms.Button btnOk;

		/// <summary>
		/// Empty by default, which Load treats as the firmware not providing GetFeatures.
		/// </summary>
		string Features = "";
		
		public FeaturesList()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		 
		/// <summary>
		/// Call before Show or ShowDialog; the string must not be null, since Load calls Equals on
		/// it.
		/// </summary>
		public void SetFeatures(string features)
		{
			Features = features;
		}
		
		void BtnOkClick(object sender, EventArgs e)
		{
			// close the form
			this.Close();
		}
		
		void FeaturesListLoad(object sender, EventArgs e)
		{
			ExplainList.Text = "";
			ExplainList.Text += "Explanation" + Environment.NewLine;
			
			// The empty case also skips parsing, so value remains 0.
			if (Features.Equals("")) {
				ExplainList.Text += "Warning : this version of the reader firmware doesn't provide the GetFeatures function." + Environment.NewLine;
				ExplainList.Text += "The information displayed here are only default values, and therefore are not reliable." + Environment.NewLine;
			}

			long value = 0;
			if (!Features.Equals("")) {
				try {
					// Parsed as base 16, so "30101" gives 0x30101, which sets bits 0x1, 0x100,
					// 0x10000 and 0x20000: ISO 14443, ASCII, the USB header, CDC-ACM and CCID.
					value = Convert.ToInt64(Features, 16);
				} catch(Exception ex) {
					// If parsing fails, value stays 0 and Close is requested.
					System.Windows.Forms.MessageBox.Show("There was an error while trying to translate the features list to a number : " + ex.Message);
					this.Close();
				}
			}

			// process the value
			if ((value & 0x00000001) != 0)
				ExplainList.Text += "- ISO 14443 (A and B)" + Environment.NewLine;
			if ((value & 0x00000002) != 0)
				ExplainList.Text += "- ISO 15693" + Environment.NewLine;
			if ((value & 0x00000020) != 0)
				ExplainList.Text += "- GemCore smartcard reader" + Environment.NewLine;
			if ((value & 0x00000040) != 0)
				ExplainList.Text += "- SAGEM MSO CBM fingerprints reader" + Environment.NewLine;
			ExplainList.Text += "Supported communication protocols :" + Environment.NewLine;
			// Listed regardless of the value.
			ExplainList.Text += "- OSI 3964" + Environment.NewLine;
			if ((value & 0x00000800) != 0)
				ExplainList.Text += "- Binary/Bus" + Environment.NewLine;
			if ((value & 0x00000200) != 0)
				ExplainList.Text += "- Binary" + Environment.NewLine;
			if ((value & 0x00000100) != 0)
				ExplainList.Text += "- ASCII" + Environment.NewLine;
			if ((value & 0x00001000) != 0)
				ExplainList.Text += "Device has an RS-485 physical interface" + Environment.NewLine;
			if ((value & 0x00002000) != 0)
				ExplainList.Text += "Device has separate in/out buffers" + Environment.NewLine;
			if ((value & 0x00004000) != 0)
				ExplainList.Text += "Device is able to communicate at 115200bps" + Environment.NewLine;
			if ((value & 0x00008000) != 0)
				ExplainList.Text += "Device has XXL buffers" + Environment.NewLine;
			// Header appears if any of the four USB bits is set, even ones with no line of their
			// own.
			if ((value & 0x000f0000) != 0)
				ExplainList.Text += "USB device capabilities :" + Environment.NewLine;
			if ((value & 0x00010000) != 0)
				ExplainList.Text += "- CDC-ACM class (\"legacy\" virtual comm port)" + Environment.NewLine;
			if ((value & 0x00020000) != 0)
				ExplainList.Text += "- CCID class (PC/SC smartcard reader)" + Environment.NewLine;
			if ((value & 0x00040000) != 0)
				ExplainList.Text += "- HID class (keyboard emulation)" + Environment.NewLine;
			// This mask covers the top twelve bits, so the header appears even when only a bit
			// with no matching line below is set.
			if ((value & 0xfff00000) != 0)
				ExplainList.Text += "Advanced capabilities :" + Environment.NewLine;
			if ((value & 0x00400000) != 0)
				ExplainList.Text += "- FEED (Flash or E2PROM for persistent data storage)" + Environment.NewLine;
			if ((value & 0x01000000) != 0)
				ExplainList.Text += "- Console access" + Environment.NewLine;
			if ((value & 0x02000000) != 0)
				ExplainList.Text += "- Galsatia specific functions" + Environment.NewLine;
		}
	}
}
