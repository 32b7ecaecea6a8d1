/*
 * Drives a contactless card reader through the SpringProxAPI wrapper. It opens and closes the
 * reader on a COM port, polls for a card, activates the card by family, then runs a text script of
 * hex APDUs against it and reports each exchange to a MainForm. ReaderDialog is the loop entry
 * point: it needs a successful Connect and runThread set to true, polls until a card is found and
 * activated or runThread is cleared, runs CommandsInterpreter once, then clears runThread. Results
 * reach the form only as UiAction objects passed to setInformationFromThread. LastError is shared
 * state that failing steps write and callers read, ReaderDialog included.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace ElriRo.Classes
{
    using DorbeVik;

    /// <summary>
	/// Base class for reader communication and capabilities
	/// </summary>
    public class Reader
    {
        //Constantes de retour
        public const short ERROR_CONTINUE = -1;
        /// <summary>
        /// These three codes are returned by SendCardAnswerToOutput and switched on in
        /// CommandsInterpreter. ERROR_STOP ends the script, ERROR_CONTINUE drops the current
        /// command and goes to the next line, and GO_ON carries on normally.
        /// </summary>
        public const short ERROR_STOP = -2;
        public const short GO_ON = 0;

        //Propriétés
        private bool isConnected;
        /// <summary>
        /// Volatile because ReaderDialog reads it on each pass while UnConnect, or ReaderDialog
        /// itself after a script, clears it. Setting it to false is the only way the loop ends.
        /// </summary>
        public volatile bool runThread;

        //Propriétés en lecture/écriture (attributs auto dans C#)
        public string LastError { get; private set; }
        /// <summary>
        /// Raw text parsed by CommandsInterpreter; it must be non-null by the time a card is found,
        /// since Split is called on it directly.
        /// </summary>
        public string Script { get; set; }
        /// <summary>
        /// Decides whether a bad command (odd length, failed exchange, bad answer or format error)
        /// ends the script or only skips that command.
        /// </summary>
        public bool StopOnError { get; set; }
        public bool AsciiFormat { get; set; }
        /// <summary>
        /// When set, SendCardAnswerToOutput reports an answer shorter than two bytes as an error.
        /// </summary>
        public bool Answer78164Format { get; set; }
        /// <summary>
        /// HexFormat and AsciiFormat each add one rendering of the answer to the output, and both
        /// may be on at once.
        /// </summary>
        public bool HexFormat { get; set; }


        /// <summary>
        /// Connect refuses this value when it is empty or only whitespace.
        /// </summary>
        private string readerComPort = "";

        #region constructor_destructor

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        /// <param name="ComPort">Port COM de connection au lecteur</param>
        public Reader(string ComPort)
        {
            isConnected = false;
            readerComPort = ComPort;
        }

        /// <summary>
        /// The setter only changes the stored name, so the new port is used on the next Connect,
        /// not by a connection already open.
        /// </summary>
        public string ComPort
        {
            get
            {
                return readerComPort;
            }
            set
            {
                readerComPort = value;
            }
        }
        #endregion constructor_destructor

        #region port_communications

        /// <summary>
        /// Connecte le lecteur à partir de la COM sauvegardée
        /// </summary>
        /// <returns>Retourne true/false avec message d'erreur</returns>
        public bool Connect()
        {
            //Sauvegarde l'état de connection
            isConnected = false;
            
            //Vérifie l'état de la COM
            if (readerComPort.Trim().Equals(""))
            {
                // Connect clears isConnected before any check, so a failed call leaves the reader
                // marked disconnected even if it was connected before.
                LastError = "Error, COM port not set";
                return false;
            }

            //Ouvre le lecteur
            short retCode = SpringProxAPI.SPROX.ReaderOpen(readerComPort);
            // Any nonzero code from ReaderOpen counts as failure and is put into LastError
            // together with the port name.
            if (retCode != 0)
            {
                LastError = "Error while opening the COM port " + readerComPort + ", error code : " + retCode;
                return false;
            }

            //Enregistre les modifs
            isConnected = true;
            // The only place isConnected becomes true; it gates getFirmwareVersion and each pass
            // of ReaderDialog.
            return true;
        }

        /// <summary>
        /// The finalizer calls UnConnect, so a Reader dropped without UnConnect still closes the
        /// reader when it is collected, on the finalizer thread.
        /// </summary>
        ~Reader()
        {
            UnConnect();
        }

        /// <summary>
        /// Clears runThread first so a running ReaderDialog loop exits after its current pass, then
        /// closes the reader only if connected. A second call therefore does not close it again.
        /// </summary>
        public void UnConnect()
        {
            runThread = false;
            if (isConnected)
            {
                isConnected = false;
                SpringProxAPI.SPROX.ReaderClose();
            }
        }

        /// <summary>
        /// Static, so ports can be listed before any Reader exists.
        /// </summary>
        public static List<Win32DeviceMgmt.DeviceInfo> enumerateComPorts()
        {
            return Win32DeviceMgmt.GetAllCOMPorts();
        }

        public string getDllVersion()
        {
            // Needs no open connection, unlike getFirmwareVersion.
            return SpringProxAPI.SPROX.GetLibrary();
        }

        /// <summary>
        /// Needs a prior successful Connect. On failure the out value is an empty string and
        /// LastError says why.
        /// </summary>
        public bool getFirmwareVersion(out string FirmwareVersion)
        {
            FirmwareVersion = "";
            if (!isConnected)
            {
                LastError = "Error, reader connection not set";
                return false;
            }

            FirmwareVersion = SpringProxAPI.SPROX.ReaderGetFirmware();
            return true;
        }

        #endregion port_communications

        #region cards_management

        /// <summary>
        /// Maps a technology mask to a label. An entry matches when every bit set in cardFamily is
        /// also set in its key: for 4, keys 0, 1 and 2 give 0, then key 4 gives 4 and returns "ISO
        /// 15693". A value of 0 matches key 0. A mask with two bits, such as 3, matches no key, so
        /// the empty string is returned.
        /// </summary>
        private string getFamilyName(ushort cardFamily)
        {
            Dictionary<UInt16, string> cardFamilyNameList = new Dictionary<UInt16,string>()
            {{0, "No family"},
            {1, "ISO 14443-A (including Mifare) / ISO 18092 @ 106kbit/s / NFC Forum Type 2 and Type 4-A Tags"},
            {2, "ISO 14443-B / NFC Forum Type 4-B Tags"},
            {4, "ISO 15693"},
            {8, "NXP ICODE1"},
            {16, "Inside Contactless PicoPass (also HID iClass)"},
            {32, "ST MicroElectronics SRxxx"},
            {64, "ASK CTS256B or CTS512B"},
            {128, "Innovatron / (legacy Calypso cards – sometimes called 14443-B’)"},
            {256, "RFU"},
            {512, "RFU"},
            {1024, "NFC Forum Type 1 Tags (Innovision/Broadcomm chips)"},
            {2048, "Kovio RF barcode"},
            {4096, "JIS:X6319-4 (Felica) / ISO 18092 @ 212 kbit/s and 424 kbit/s / NFC Forum Type 3 Tags"},
            {8192, "RFU"},
            {16384, "RFU"},
            {32768, "RFU"}};

            foreach(KeyValuePair<ushort, string> cf in cardFamilyNameList)
            {
                if((cardFamily & cf.Key) == cardFamily)
                {
                    return cf.Value;
                }
            }

            return "";
        }

        /// <summary>
        /// Make all necessary actions to communicate with the card according to it's family
        /// </summary>
        private bool ActivateCardExchangeAccordingToFamily(ushort cardFamily)
        {
            // Starts true. Each failing branch clears it and fills LastError, so callers need
            // LastError only when false comes back.
            bool success = true;
            short ret;

            // Only the values 1 (ISO 14443-A) and 2 (ISO 14443-B) are handled. Any other value,
            // including a mask with both bits such as 3, falls to default and fails.
            switch(cardFamily)
            {
                //ISO 14443-A card
                case 1:
                    byte[] ATS = new byte[32];
                    // Goes in as the buffer size, 32, and is passed by ref. Only the return code
                    // of TclA_GetAts decides success here.
                    byte lenATS = 32;
                    ret = SpringProxAPI.SPROX.TclA_GetAts(0xFF, ATS, ref lenATS);

                    if (ret != 0)
                    {
                        success = false;
                        LastError = "Error, " + SpringProxAPI.SPROX.GetErrorMessage(ret) + ". Error code :  " + ret;
                    }
                    break;

                //ISO 14443-B card
                case 2:
                    byte[] info = new byte[11];
                    // B_SelectAny fills the 11-byte info buffer that TclB_Attrib then takes, so
                    // the attrib step runs only when selection returned 0. The error text reports
                    // whichever step failed.
                    ret = SpringProxAPI.SPROX.B_SelectAny(0, info);

                    if (ret == 0)
                    {
                        ret = SpringProxAPI.SPROX.TclB_Attrib(info, 0xFF);
                        if (ret != 0)
                        {
                            success = false;
                            LastError = "Error, " + SpringProxAPI.SPROX.GetErrorMessage(ret) + ". Error code :  " + ret;
                        }
                    }
                    else
                    {
                        success = false;
                        LastError = "Error, " + SpringProxAPI.SPROX.GetErrorMessage(ret) + ". Error code :  " + ret;
                    }
                    break;

                default:
                    LastError = "Error, unknown card family";
                    success = false;
                    break;
            }

            return success;
        }

        /// <summary>
        /// Writes the first length bytes to the trace listeners after a separator line, each as 0x
        /// with uppercase hex and no padding, so 0x0A prints as 0xA.
        /// </summary>
        private void TraceDebugByteArray(byte[] data, byte length)
        {
            System.Diagnostics.Trace.WriteLine("---------------------------------");
            for (byte i = 0; i < length; ++i)
            {
                System.Diagnostics.Trace.Write(String.Format("0x{0:X} ", data[i]));
            }
            System.Diagnostics.Trace.Write('\n');
        }

        /// <summary>
        /// answerLength goes in holding the capacity, 256 from CommandsInterpreter, and the caller
        /// then uses it as the count of valid bytes in the returned 256-byte buffer. answerCode
        /// receives the status from Tcl_Exchange, and the APDU is traced before it is sent.
        /// </summary>
        private byte[] SendApduToCard(byte[] APDU, ref short answerCode, ref ushort answerLength)
        {
            byte[] cardAnswer = new byte[256];
            TraceDebugByteArray(APDU, (byte)APDU.Length);
            answerCode = SpringProxAPI.SPROX.Tcl_Exchange(0xFF, APDU, (ushort)APDU.Length, cardAnswer, ref answerLength);
            return cardAnswer;
        }

        /// <summary>
        /// Each of the next three helpers wraps one request in a UiAction and hands it to the form.
        /// A color request is sent before the text it is meant to tint.
        /// </summary>
        private void SetSelectionColor(MainForm Form, System.Drawing.Color colorToSet)
        {
            UiAction act = new UiAction();
            act.Action = UiAction.ActionCode.SetSelectionColor;
            act.ActionColor = colorToSet;
            Form.setInformationFromThread(act);
        }

        private void SendTextToOutput(MainForm Form, string text)
        {
            UiAction act = new UiAction();
            act.Action = UiAction.ActionCode.AddTextToOutput;
            act.ActionString = text;
            Form.setInformationFromThread(act);
        }

        /// <summary>
        /// Sent once by ReaderDialog, after the script run.
        /// </summary>
        private void JobDone(MainForm Form)
        {
            UiAction act = new UiAction();
            act.Action = UiAction.ActionCode.JobFinished;
            Form.setInformationFromThread(act);
        }
        #endregion cards_management

        #region script_management

        /// <summary>
        /// The array is sized from half the command length, so "00A40400" gives four bytes;
        /// CommandsInterpreter rejects odd lengths before this point. HexToArray returns false only
        /// for null arguments, and non-hex characters become zero nibbles rather than errors.
        /// </summary>
        private byte[] ConvertCommandToApdu(string command)
        {
            byte[] APDU = new byte[command.Length / 2];
            if (!HexToArray(ref APDU, command, APDU.Length, false))
            {
                throw new FormatException("Command's format is incorrect");
            }
            return APDU;
        }

        /// <summary>
        /// Turns one answer into output plus an action code. The length check comes first, so a
        /// short answer is reported without any hex or ASCII output. CommandsInterpreter calls this
        /// only after a zero exchange code, so from there the green branch runs; a nonzero code
        /// would print its message in red and return ERROR_STOP or ERROR_CONTINUE.
        /// </summary>
        private int SendCardAnswerToOutput(MainForm Form, byte[] CardAnswer, short cardAnswerCode, ushort answerLength, string cmd)
        {
            //Too short answer
            if (answerLength < 2 && Answer78164Format)
            {
                SendTextToOutput(Form, "\nCard answer is too short ("+answerLength.ToString("d")+") '" + cmd.ToUpper() + "\n");
                if (StopOnError)
                {
                    return ERROR_STOP;
                }
                else
                {
                    return ERROR_CONTINUE;
                }
            }

            //Process return
            System.Drawing.Color currentColor;
            string cardAnswerHex = "";
            // cardAnswerHex stays empty on failure, so the HEX line then shows nothing while the
            // ASCII line still renders the buffer.
            Boolean success = (cardAnswerCode == 0);

            if (success)
            {
                currentColor = System.Drawing.Color.Green;
                // ArrayToHex yields uppercase pairs, which HexFormatWithSpace needs in order to
                // insert its spaces.
                cardAnswerHex = ArrayToHex(CardAnswer, answerLength, false);
                SetSelectionColor(Form, currentColor);
                SendTextToOutput(Form, "\n => Success\n");
            }
            else
            {
                currentColor = System.Drawing.Color.Red;
                SetSelectionColor(Form, currentColor);
                SendTextToOutput(Form, "\n => Error : " + SpringProxAPI.SPROX.GetErrorMessage(cardAnswerCode));
            }

            //Output in HEX requested
            if (HexFormat)
            {
                // Labels are printed in black, and the data after each label returns to the status
                // color chosen above.
                SetSelectionColor(Form, System.Drawing.Color.Black);
                SendTextToOutput(Form, "\nReceived HEX: ");
                SetSelectionColor(Form, currentColor);
                SendTextToOutput(Form, HexFormatWithSpace(cardAnswerHex));
            }

            //Output in ASCII requested
            if (AsciiFormat)
            {
                SetSelectionColor(Form, System.Drawing.Color.Black);
                SendTextToOutput(Form, "\nReceived ASCII: ");
                SetSelectionColor(Form, currentColor);
                SendTextToOutput(Form, ConvertToString(CardAnswer, answerLength));
            }

            SendTextToOutput(Form, "\n");
            
            //Error managment
            if(!success)
            {
                if (StopOnError)
                {
                    return ERROR_STOP;
                }
                else
                {
                    return ERROR_CONTINUE;
                }
            }

            return GO_ON;
        }

        private void InformScriptStart(MainForm Form)
        {
            SetSelectionColor(Form, System.Drawing.Color.Black);
            SendTextToOutput(Form, "-----------------------------\n");
            SendTextToOutput(Form, "Beginning Script Execution...\n");
            SendTextToOutput(Form, "-----------------------------\n");
        }

        /// <summary>
        /// Lit le script et test les commandes en les envoyant
        /// </summary>
        /// <returns>Avec un message d'erreur</returns>
        private Boolean CommandsInterpreter(MainForm Form)
        {
            //lecture du script
            char[] splitchar = { '\n' };
            // Lines are split on \n only; a trailing \r from Windows line ends is removed by the
            // Trim below.
            string[] commands = Script.Split(splitchar);
            String command = "";
            InformScriptStart(Form);

            foreach (string line in commands)
            {
                // All spaces are removed, so "00 A4 04 00" and "00A40400" are the same command. A
                // line whose first non-space character is # is a comment.
                string trimmedLine = line.Trim().Replace(" ", "");
                if (!trimmedLine.StartsWith("#") && !trimmedLine.Equals("")) //Filtre les commandes commentées
                {
                    //Gère la concaténation de lignes
                    if (trimmedLine.EndsWith("\\"))
                    {
                        // A trailing backslash appends the line without it and waits for the next
                        // one: "00A4\" followed by "0400" sends "00A40400". Blank and comment
                        // lines between them are skipped without ending the command.
                        command += trimmedLine.Remove(trimmedLine.Length - 1);
                    }
                    else
                    {
                        command += trimmedLine;

                        //Envoie le APDU à la carte
                        SetSelectionColor(Form, System.Drawing.Color.Black);
                        SendTextToOutput(Form, "\nSending : ");
                        SetSelectionColor(Form, System.Drawing.Color.Blue);

                        //Verifie la longueur de la commande
                        if(command.Length % 2 != 0)
                        {
                            // An odd count of hex digits cannot form whole bytes. The buffer is
                            // cleared before continue so the bad text does not join the next
                            // command.
                            SetSelectionColor(Form, System.Drawing.Color.Red);
                            SendTextToOutput(Form, "\nError, problem with the length of your APDU, verify your code : " + command.ToUpper() + "\n");
                            if (StopOnError)
                            {
                                return false;
                            }
                            else
                            {
                                command = "";
                                continue;
                            }
                        }

                        SendTextToOutput(Form, HexFormatWithSpace(command.ToUpper()));

                        try
                        {
                            //Converti la commande en Byte[]
                            byte[] APDU = ConvertCommandToApdu(command);

                            //Envoie le APDU à la carte
                            short cardAnswerCode = 0;
                            // This capacity matches the 256-byte buffer that SendApduToCard
                            // allocates.
                            ushort answerLength = 256;
                            byte[] CardAnswer = SendApduToCard(APDU, ref cardAnswerCode, ref answerLength);

                            //Récupère la réponse de la carte et gère les codes de retours et formattages
                            if (cardAnswerCode != 0)
                            {
                                //display result
                                SetSelectionColor(Form, System.Drawing.Color.Red);
                                SendTextToOutput(Form, "\nError, " + SpringProxAPI.SPROX.GetErrorMessage(cardAnswerCode) + ". Error code :  " + cardAnswerCode + "\n");

                                //Error management
                                if (StopOnError)
                                {
                                    return false;
                                }
                                else
                                {
                                    command = "";
                                    continue;
                                }
                            }
                            else
                            {
                                //Send answer on the output and manage the strategy
                                int status = SendCardAnswerToOutput(Form, CardAnswer, cardAnswerCode, answerLength, command);
                                // continue skips the reset at the end of the loop, so
                                // ERROR_CONTINUE clears command itself first. GO_ON falls through
                                // to that reset.
                                switch(status)
                                {
                                    case ERROR_CONTINUE:
                                        command = "";
                                        continue;

                                    case ERROR_STOP:
                                        return false;

                                    default:
                                        break;
                                }
                            }
                        }
                        catch (FormatException fe)
                        {
                            // Catches the FormatException from ConvertCommandToApdu, and the same
                            // StopOnError rule applies.
                            SetSelectionColor(Form, System.Drawing.Color.Red);
                            SendTextToOutput(Form, "\n" + fe.Message + " " + command.ToUpper() + "\n");
                            if (StopOnError)
                            {
                                return false;
                            }
                            else
                            {
                                command = "";
                                continue;
                            }
                        }

                        // Reached only after an exchange that ended with GO_ON.
                        command = ""; //on prépare la string pour la commande suivante
                    }
                }
            }

            // A command still pending from a trailing backslash on the script's last line is not
            // sent.
            SendTextToOutput(Form, "\n\n");
            return true;
        }

        /// <summary>
        /// Runs until runThread is false. On each connected pass it calls Find. With no card it
        /// sends SetCardUid with empty strings so the form shows no UID. With a card it shows the
        /// UID in hex and the family label, then activates the card. On success it runs the script
        /// once and clears runThread. On failure it prints LastError and searches again on the next
        /// pass. Tcl_Deselect is called after either outcome.
        /// </summary>
        public void ReaderDialog(MainForm Form)
        {
            while (runThread)
            {
                if (isConnected)
                {
                    UiAction act = new UiAction();

                    System.Diagnostics.Trace.WriteLine("Loop in the thread - " + System.DateTime.Now.ToString());

                    //Recherche de carte
                    short ret;
                    // 0xFFFF sets every bit of the family mask, so Find may report any family,
                    // while ActivateCardExchangeAccordingToFamily accepts only 1 and 2.
                    ushort wantedFamilies = 0xFFFF; //Any type of card between ISO14443 A and B
                    ushort technology = 0; //Answer var
                    byte[] serialNumber = new byte[16]; //Answer var
                    // Goes in as the buffer size, and the code then uses it as the UID length for
                    // ArrayToHex.
                    byte sizeSerialNumber = 16; //Answer var

                    ret = SpringProxAPI.SPROX.Find(wantedFamilies, ref technology, serialNumber, ref sizeSerialNumber);
                    
                    //Variable pour affichage UI des résultats de recherche de carte
                    act.ActionString = "";
                    act.SecondActionString = "";
                    act.ActionBytes = null;

                    if (ret == 0)
                    {
                        //Carte trouvée
                        act.Action = UiAction.ActionCode.SetCardUid;
                        act.ActionString = ArrayToHex(serialNumber, sizeSerialNumber);
                        act.SecondActionString = getFamilyName(technology);
                        Form.setInformationFromThread(act);

                        //Selection de la carte
                        bool success = ActivateCardExchangeAccordingToFamily(technology);

                        //Lecture du script
                        if (success)
                        {
                            CommandsInterpreter(Form);
                            // Ends the loop whether the script finished or stopped on error, since
                            // the interpreter's result is not checked.
                            runThread = false;
                            JobDone(Form);
                        }
                        else
                        {
                            SendTextToOutput(Form, LastError);
                        }

                        //Deselection de la carte
                        SpringProxAPI.SPROX.Tcl_Deselect(0xFF);
                    }
                    else
                    {
                        //Pas de carte trouvée
                        act.Action = UiAction.ActionCode.SetCardUid;
                        // Both strings were reset to empty above, so this action carries no UID
                        // and no family.
                        Form.setInformationFromThread(act);
                    }
                }
            }
        }

        #endregion script_management

        #region tools

        /// <summary>
        /// Test if byte b is included in the ASCII table
        /// </summary>
        /// <param name="b">Byte to test</param>
        /// <returns>bool</returns>
        private bool isASCIIChar(byte b)
        {
            // Printable range only, 0x20 (space) through 0x7E. Control bytes, 0x7F and above are
            // excluded.
            if(b < 0x20 || b >= 0x7f)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Convert byte value to his ASCII caracter
        /// </summary>
        /// <param name="b">Byte to convert</param>
        /// <returns>ASCII char</returns>
        private string getASCIIChar(byte b)
        {
            byte[] tmp = { b };
            return Encoding.ASCII.GetString(tmp);
        }

        /// <summary>
        /// Converti le Byte Array en String ascii
        /// </summary>
        /// <param name="array">Byte Array a convertir</param>
        /// <param name="len">Nombre d'octets a convertir</param>
        /// <returns>String en ASCII</returns>
        private string ConvertToString(byte[] array, int len)
        {
            // Non-printable bytes become spaces, so the result keeps one character per byte:
            // {0x48, 0x00, 0x69} gives "H i".
            string ret = "";
            for (int i = 0; i < len; i++)
            {
                if (isASCIIChar(array[i]))
                {
                    ret = ret + getASCIIChar(array[i]);
                }
                else
                {
                    ret = ret + ' ';
                }
            }
            return ret;
        }

        /// <summary>
        /// Converti deux caractères Hexa en byte
        /// </summary>
        /// <param name="h1">Premier caractère</param>
        /// <param name="h2">Deuxième caractère</param>
        /// <returns>Résultat converti</returns>
        private byte h2b(char h1, char h2)
        {
            // h2b('A', '4') is (10 << 4) + 4 = 0xA4.
            return (byte)((h2q(h1) << 0x04) + h2q(h2));
        }

        /// <summary>
        /// Accepts 0-9, A-F and a-f; any other character yields 0 instead of failing.
        /// </summary>
        private byte h2q(char h)
        {
            if ((h >= 0x30) && (h <= 0x39))
                return (byte)((h) - 0x30);

            if ((h >= 0x41) && (h <= 0x46))
                return (byte)((h) - 0x41 + 0x0a);

            if ((h >= 0x61) && (h <= 0x66))
                return (byte)((h) - 0x61 + 0x0a);

            return 0x00;
        }

        /// <summary>
        /// Convertis une chaine hexa en Byte Array
        /// </summary>
        /// <param name="array">Array de destination</param>
        /// <param name="str">String à convertir</param>
        /// <param name="size">Taille du Array</param>
        /// <param name="reverse">Optionnel. Inverse le sens de remplissage du array</param>
        /// <returns>Statut de l'opération</returns>
        private bool HexToArray(ref byte[] array, string str, int size, bool reverse = false)
        {
            // Fills exactly size bytes. Slots beyond str.Length / 2 are padded with 0x00, and an
            // odd final character is ignored. With reverse the first pair goes to the last slot:
            // "0102" with size 3 gives 00 02 01, and without reverse it gives 01 02 00.
            int i, l;
            if (str == null || array == null)
                return false;

            //find the str length :
            l = str.Length / 2;

            //copy or padd each char :
            for (i = 0; i < size; i++)
            {
                if (reverse == true)
                {
                    if (i < l)
                        array[size - i - 1] = h2b(str[2 * i], str[2 * i + 1]);
                    else
                        array[size - i - 1] = 0x00;

                }
                else
                {
                    if (i < l)
                        array[i] = h2b(str[2 * i], str[2 * i + 1]);
                    else
                        array[i] = 0x00;

                }
            }
            return true;
        }

        /// <summary>
        /// Convertis un Byte Array en String hexa
        /// </summary>
        private string ArrayToHex(byte[] array, int len, bool reverse = false)
        {
            // Two uppercase digits per byte: {0x01, 0xAB} gives "01AB", or "AB01" with reverse.
            string ret = ""; int i;
            if (reverse == true)
            {
                for (i = len - 1; i >= 0; i--)
                {
                    ret += String.Format("{0:X02}", array[i]);
                }
            }
            else
            {
                for (i = 0; i < len; i++)
                {
                    ret += String.Format("{0:X02}", array[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Formattes une string hexa en Hex
        /// </summary>
        private string HexFormatWithSpace(string text)
        {
            // Adds a space after each uppercase pair except the last: "00A40400" becomes "00 A4 04
            // 00".
            return System.Text.RegularExpressions.Regex.Replace(text, "([0-9A-F]{2})(?!$)", "$1 ");
        }

        #endregion tools
    }
}
