/*
 * Wraps a card reader on a serial port through the SPROX driver library and polls it for cards. A
 * Reader is created with a port name and must Connect before firmware queries or polling.
 * UnConnect stops polling by clearing runThread and closes the port. ReaderDialog loops while
 * runThread is set, asks the driver for a card of any family, and sends each UID with its family
 * name, or the driver's error text, to the form as a UiAction. Private helpers convert between
 * bytes, hex text and printable ASCII.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using NLog;
using SpringProxAPI;
using System.Text.RegularExpressions;

namespace DorbeVik
{
        public class Reader
        {

         // Errors codes
          public const short ERROR_CONTINUE = -1;
          public const short ERROR_STOP	 = -2;
          public const short GO_ON = 0;

        // logger
        private static Logger logger = LogManager.GetCurrentClassLogger();

       // props for setters/getters
        private bool isConnected;

        // thread
        public volatile bool runThread;

        /// <summary>
        /// Only stores the port name; nothing is opened until Connect, so the reader starts
        /// disconnected.
        /// </summary>
        public Reader(string ComPort)
        {
            logger.Trace("Reader Constructor");

            isConnected = false;
            readerComPort = ComPort;
        }

        /// <summary>
        /// Finalizer, run on the finalizer thread, closes the port through UnConnect if the object
        /// is collected while still connected.
        /// </summary>
        ~Reader()
        {
            logger.Trace("Reader ask for unconnect");
            this.UnConnect();
        }

        // properties
        public string LastError { get; private set; }
        public string Script { get; set; }
        public bool StopOnError { get; set; }
        public bool AsciiFormat { get; set; }
        public bool Answer78164Format { get; set; }
        public bool HexFormat { get; set; }
        /// <summary>
        /// Becomes true only after a successful Connect; UnConnect and the start of every Connect
        /// attempt set it back to false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // attribute 'isConnected' is private
                return isConnected;
            }
            private set
            {
                isConnected = value;
            }
        }


        /// <summary>
        /// Reader's port
        /// </summary>
        private string readerComPort = "";

        /// <summary>
        /// Property getting the reader's port
        /// </summary>
        /// <returns></returns>
        public string ComPort
        {
            get
            {
                logger.Trace("Set reader's port");
 
                return readerComPort;
            }

            set
            {
                readerComPort = value;
            }
        }

        /// <summary>
        /// Connect Driver to Reader
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            logger.Trace("Connect reader");

            // Cleared before any check, so a failed attempt leaves the reader marked disconnected
            // even if an earlier Connect had succeeded.
            isConnected = false;

            // A port name that is empty or only whitespace fails without calling the driver.
            if (readerComPort.Trim().Equals(""))
            {
                LastError = "Error, COM port not set";

                logger.Debug(LastError);

                return false;
            }
            else
            {
                short ret;

                ret = SPROX.ReaderOpen(readerComPort);

                // The driver returns 0 on success; any other value is reported in LastError
                // together with its numeric code.
                if (ret != 0)
                {
                    this.LastError = "Error while opening the COM port " + readerComPort + ", error code : " + ret.ToString();

                    logger.Debug(LastError);

                    return false;
                }

                isConnected = true;

                return true;
            }
        }

        /// <summary>
        /// Disconnect reader
        /// </summary>
        public void UnConnect()
        {
            logger.Trace("Reader unconnect");

            // Cleared even when not connected, so a running ReaderDialog loop ends at its next
            // check.
            runThread = false;

            // This guard makes repeated calls, including the finalizer's, close the driver at most
            // once per successful Connect.
            if (isConnected)
            {
                logger.Debug("Unconnect from reader");

                isConnected = false;

                SPROX.ReaderClose();
            }
        }

        /// <summary>
        /// Static method listing all COMM ports
        /// </summary>
        public static List<Win32DeviceMgmt.DeviceInfo> enumerateComPorts()
        {
            logger.Trace("List all COM ports installed on computer");

            // Static, so it needs no Reader instance and no open port.
            return Win32DeviceMgmt.GetAllCOMPorts();
        }

        /// <summary>
        /// Method returning the "DLL" version
        /// </summary>
        /// <returns></returns>
        public string getDllVersion()
        {
            logger.Trace("Get DLL Version");

            return SPROX.GetLibrary();
        }

        /// <summary>
        /// Return the Firmware version
        /// </summary>
        /// <param name="FirmwareVersion"></param>
        /// <returns></returns>
        public bool getFirmwareVersion(out string FirmwareVersion)
        {
            logger.Trace("Get Firmware version");

            // Assigned first because C# requires an out value on every return path, so callers get
            // an empty string when false is returned.
            FirmwareVersion = "";

            if (!isConnected)
            {
                LastError = "Error, reader connection not set";

                logger.Debug(LastError);

                return false;
            }

            FirmwareVersion = SPROX.ReaderGetFirmware();

            return true;
        }

        private string getFamilyName(UInt16 cardFamily)
        {
            logger.Trace("Get Family Name");

            // The table is rebuilt on every call; apart from 0x0000, each key is one bit of the
            // family mask that Find reports.
            Dictionary<UInt16, string> familyList = new Dictionary<ushort, string>() 
            {
            {0x0000, "No family"},
	        {0x0001, "ISO 14443-A (including Mifare) / ISO 18092 @ 106kbit/s / NFC Forum Type 2 and Type 4-A Tags"},
	        {0x0002, "ISO 14443-B / NFC Forum Type 4-B Tags"},
	        {0x0004, "ISO 15693"},
	        {0x0008, "NXP ICODE1"},
	        {0x0010, "Inside Contactless PicoPass (also HID iClass)"},
	        {0x0020, "ST MicroElectronics SRxxx"},
	        {0x0040, "ASK CTS256B or CTS512B"},
	        {0x0080, "Innovatron / (legacy Calypso cards – sometimes called 14443-B’)"},
	        {0x0100, "RFU"},
	        {0x0200, "RFU"},
	        {0x0400, "NFC Forum Type 1 Tags (Innovision/Broadcomm chips)"},
	        {0x0800, "Kovio RF barcode"},
	        {0x1000, "JIS:X6319-4 (Felica) / ISO 18092 @ 212 kbit/s and 424 kbit/s / NFC Forum Type 3 Tags"},
	        {0x2000, "RFU"},
	        {0x4000, "RFU"},
	        {0x8000, "RFU"}
        };

            foreach (KeyValuePair<UInt16, string> bit in familyList)
            {
                // Matches when every bit of cardFamily is inside the key, so 0x0001 returns the
                // ISO 14443-A entry.
                if ((cardFamily & bit.Key) == cardFamily)
                {
                    return bit.Value;
                }
            }

            // A value with more than one bit set, such as 0x0003, fits no single key and ends here
            // with an empty string.
            logger.Debug("Family card not found");

            return "";
        }

        /// <summary>
        /// Sends one UiAction to the form per pass of the loop below, whether or not a card was
        /// found.
        /// </summary>
        public void ReaderDialog(MainForm Form)
        {
            logger.Trace("Reader's thread");

           // Spins while runThread is set; when not connected it only rechecks, and it returns
           // once UnConnect clears the flag.
           while (runThread)
            {
                if (isConnected)
                {
                    UiAction uiAction = new UiAction();

                    logger.Trace("Loop in the thread - " + DateTime.Now.ToString());

                    // get UID card from Reader
                    
                    short ret;
                    // Parameters necessary for function 'Find' 
                    ushort wantedFamilies = 0xffff;

                    // wantedFamilies of 0xffff sets every family bit, so Find looks for any card
                    // type; cardFamily receives the family bits of the card found.
                    ushort cardFamily = 0;

                    byte [] uid = new byte[16];
                    byte [] uidAndAtr = new byte[32];
                    // Passed by ref with the buffer sizes, and the value Find leaves in uidLen
                    // sets how many uid bytes ArrayToHex formats below.
                    byte uidLen = 16;
                    byte uidAndAtrLen = 32;

                    ret = SPROX.Find(wantedFamilies, ref cardFamily, uid, ref uidLen, uidAndAtr, ref uidAndAtrLen);

                    // Set explicitly so the failure branch sends an empty family string and no
                    // bytes.
                    uiAction.ActionString = "";
                    uiAction.SecondActionString = "";
                    uiAction.ActionBytes = null;

                    if (ret == 0)
                    {
                        logger.Debug("Connection with card ok");
                        
                        uiAction.Action = UiAction.ActionCode.SetCardUid;
                        // For example, uidLen 4 with uid starting {0x04, 0xA1, 0x2B, 0x7C} gives
                        // "04A12B7C".
                        uiAction.ActionString = ArrayToHex(uid, uidLen);

                        uiAction.SecondActionString = getFamilyName(cardFamily);

                        Form.setInformationFromThread(uiAction);

                        logger.Debug("Card ATR : " + uiAction.ActionString + ", Card's Family : " + uiAction.SecondActionString);
                    }
                    else
                    {
                        // Failure reuses SetCardUid, so the form receives the driver's error text
                        // in the same ActionString field as a UID.
                        uiAction.Action = UiAction.ActionCode.SetCardUid;
                        uiAction.ActionString = SPROX.GetErrorMessage(ret);

                        logger.Debug("Problem while communication : " + uiAction.ActionString);

                        Form.setInformationFromThread(uiAction);
                    }
                }
            }
        }

        private bool isASCIIChar(byte b)
        {
    	   // Printable ASCII only, from 32 (space) through 126 ('~').
    	   if(b < 32  || b >= 127)
		   {
			    return false;
		   }

		   return true;
        }

       private string getASCIIChar(byte b)
        {
            byte[] temp = new byte[1];
            temp[0] = b;

	    // Only called for bytes that passed isASCIIChar, so the one-byte ASCII decode yields that
	    // same character.
	    return Encoding.ASCII.GetString(temp);
	   }

       /// <summary>
       /// Builds one character per byte, with a space for any non-printable byte: {0x48, 0x69,
       /// 0x00} gives "Hi ".
       /// </summary>
       private string ConvertToString(byte[] array)
        {
	        string s = "";

	        for(int i = 0; i < array.Length; i++)
	        {
		        if( (isASCIIChar(array[i]) == true))
		        {
			        s += getASCIIChar(array[i]);

			        continue;
		        }

		        s += " ";
	        }

	        return s;
        }

        /// <summary>
        /// Convert two quartet in 1 byte
        /// </summary>
        /// <param name="h1">MSB Byte</param>
        /// <param name="h2">LSB Byte</param>
        /// <returns></returns>
        private byte h2b(char h1, char h2)
        {
            // h1 is the high nibble: ('A', '5') gives (0x0A << 4) + 0x05 = 0xA5.
            return (byte)((h2q(h1) << 4) + h2q(h2));
        }

        /// <summary>
        /// Convert 1 quartet into another byte
        /// </summary>
        /// <param name="h"></param>
        /// <returns></returns>
        private byte h2q(char h)
        {
            // convert '0' to '9' into value
            if (h >= '0' && h <= '9')
            {
                return (byte)(h - '0');
            }

            // convert 'A' to 'F' into value from 0x0A to 0x0F
            if (h >= 'A' && h <= 'F')
            {
                return (byte)(h - 'A' + 0x0A);
            }

            // convert 'a' to 'f' into value from 0x0A to 0x0F
            if (h >= 'a' && h <= 'f')
            {
                return (byte)(h - 'a' + 0x0A);
            }

            // Any character that is not a hex digit counts as 0, so "G1" converts like "01".
            return 0x00;
        }

        /// <summary>
        /// Convert Hexa string to Byte array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="str"></param>
        /// <param name="size"></param>
        /// <param name="reverse"></param>
        /// <returns></returns>
        private bool HexToArray(ref byte[] array, string str, int size, bool reverse = false)
        {
            // Returns false only for null input; length mismatches are not reported.
            if(str == null || array == null)
            {
                return false;
            }
        
	        int i;

	        // An odd trailing digit is ignored, so "123" yields one pair.
	        int lenstr = str.Length/2;

	        // Writes exactly size bytes, so array must hold at least size elements, and pairs past
	        // the end of the string become 0x00. For "1234" with size 3, the forward result is
	        // {0x12, 0x34, 0x00} and the reversed one is {0x00, 0x34, 0x12}.
	        for(i = 0; i < size; i++)
	        {
		        if(reverse == true)
		        {
			        if(i < lenstr)
                    {
				        array[size-i-1] = h2b(str[2*i + 0], str[2*i + 1]);
                    }
			        else
                    {
				        array[size-i-1] = 0x00;
                    }
		        }
		        else
		        {
			        if(i < lenstr)
                    {
				        array[i] = h2b(str[2*i + 0], str[2*i + 1]);
                    }
			        else
                    {
				        array[i] = 0x00;
                    }
		        }
	        }

	        return true;
        }

        /// <summary>
        /// Convert Array to Hexa String
        /// </summary>
        /// <param name="array"></param>
        /// <param name="reverse"></param>
        /// <returns></returns>
        public string ArrayToHex(byte[] array, int len, bool reverse = false, bool withSpaces = false)
        {
            // Reads len bytes from the start of array, so len must not exceed its length. {0x0A,
            // 0xFF} gives "0AFF", or "FF0A" reversed; withSpaces adds a space after every byte,
            // the last one included, giving "0A FF ".
            string s = "";

            int i;

            if (reverse == true)
            {
                for (i = (len - 1); i >= 0; i--)
                {
                    s += string.Format("{0:X02}", array[i]);

                    if (withSpaces == true)
                    {
                        s += " ";
                    }
                }
            }
            else
            {
                for (i = 0; i < len; i++)
                {
                    s += string.Format("{0:X02}", array[i]);

                    if (withSpaces == true)
                    {
                        s += " ";
                    }
                }
            }

            return s;
        }

        private string HexFormatWithSpace(string text)
        {
            // Inserts a space after each pair of uppercase hex digits unless the pair ends the
            // string, so "0AFF12" becomes "0A FF 12"; lowercase digits are not matched.
            return Regex.Replace(text, "([0-9A-F]{2})(?!$)", "$1 ");
        }
	}
}
