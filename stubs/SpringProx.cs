// STAND-IN for the SpringProx API (springprox.dll) and the CYMEREL reader behind it, which can't
// be had here. It holds only the calls the program makes. The reader and the card on it are
// described by the text file that the environment variable SPROX_READER names (see
// stubs/reader.txt); the file is read again at each call, so it can be edited while the program
// runs. Return codes are this stand-in's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SpringProxAPI
{
    public static class SPROX
    {
        public const short ERR_NO_READER_FILE = -1;
        public const short ERR_NO_READER = -2;
        public const short ERR_NOT_OPEN = -3;
        public const short ERR_NOT_SUPPORTED = -4;
        public const short ERR_NO_CARD = -5;
        public const short ERR_WRONG_CARD = -6;
        public const short ERR_CARD_MUTE = -7;
        public const short ERR_BUFFER_TOO_SMALL = -8;

        /// <summary>
        /// A reader's search of its field takes some tens of milliseconds.
        /// </summary>
        private const int FindDurationMs = 30;

        private static string openPort;

        public static string GetLibrary()
        {
            return "SpringProx API stand-in 1.0 (simulated reader from SPROX_READER)";
        }

        public static string GetErrorMessage(short code)
        {
            switch (code)
            {
                case 0: return "Success";
                case ERR_NO_READER_FILE: return "No reader file (set SPROX_READER)";
                case ERR_NO_READER: return "No reader answers on this port";
                case ERR_NOT_OPEN: return "Reader not open";
                case ERR_NOT_SUPPORTED: return "Function not supported by the reader";
                case ERR_NO_CARD: return "No card in the field";
                case ERR_WRONG_CARD: return "The card does not support this function";
                case ERR_CARD_MUTE: return "Card mute";
                case ERR_BUFFER_TOO_SMALL: return "Buffer too small";
                default: return "Unknown error " + code;
            }
        }

        public static short ReaderOpen(string port)
        {
            openPort = null;
            List<KeyValuePair<string, string>> file = ReadFile();
            if (file == null)
            {
                return ERR_NO_READER_FILE;
            }
            foreach (KeyValuePair<string, string> line in file)
            {
                if (line.Key == "port" && string.Equals(line.Value, port, StringComparison.OrdinalIgnoreCase))
                {
                    openPort = port;
                    return 0;
                }
            }
            return ERR_NO_READER;
        }

        public static short ReaderClose()
        {
            short ret = openPort == null ? ERR_NOT_OPEN : (short)0;
            openPort = null;
            return ret;
        }

        public static string ReaderGetFirmware()
        {
            string firmware;
            return Get("firmware", out firmware) == 0 ? firmware : "";
        }

        public static short ReaderGetDeviceSettings(ref UInt32 settings)
        {
            return GetWord("settings", ref settings);
        }

        public static short ReaderGetFeatures(ref UInt32 features)
        {
            return GetWord("features", ref features);
        }

        public static short ReaderGetRc500Id(byte[] info, byte[] id)
        {
            string infoHex, idHex;
            short ret = Get("chipinfo", out infoHex);
            if (ret == 0)
            {
                ret = Get("chipid", out idHex);
                if (ret == 0)
                {
                    byte len = (byte)info.Length;
                    ret = Copy(Hex(infoHex), info, ref len);
                    len = (byte)id.Length;
                    ret = ret != 0 ? ret : Copy(Hex(idHex), id, ref len);
                }
            }
            return ret;
        }

        public static short Find(ushort wanted, ref ushort family, byte[] uid, ref byte uidLen)
        {
            byte infoLen = 0;
            return Find(wanted, ref family, uid, ref uidLen, null, ref infoLen);
        }

        /// <summary>
        /// info, when given, receives the card's ATS (ISO 14443-A) or ATQB (ISO 14443-B) from the file.
        /// </summary>
        public static short Find(ushort wanted, ref ushort family, byte[] uid, ref byte uidLen, byte[] info, ref byte infoLen)
        {
            Thread.Sleep(FindDurationMs);
            ushort cardFamily;
            byte[] cardUid;
            short ret = GetCard(out cardFamily, out cardUid);
            if (ret != 0)
            {
                return ret;
            }
            if ((cardFamily & wanted) == 0)
            {
                return ERR_NO_CARD;
            }
            ret = Copy(cardUid, uid, ref uidLen);
            if (ret == 0 && info != null)
            {
                string answer;
                ret = Copy(Get(cardFamily == 1 ? "ats" : "atqb", out answer) == 0 ? Hex(answer) : new byte[0], info, ref infoLen);
            }
            family = cardFamily;
            return ret;
        }

        public static short TclA_GetAts(byte cid, byte[] ats, ref byte atsLen)
        {
            string answer;
            short ret = GetCardAnswer(1, "ats", out answer);
            return ret != 0 ? ret : Copy(Hex(answer), ats, ref atsLen);
        }

        public static short B_SelectAny(byte afi, byte[] atqb)
        {
            string answer;
            short ret = GetCardAnswer(2, "atqb", out answer);
            byte len = (byte)atqb.Length;
            return ret != 0 ? ret : Copy(Hex(answer), atqb, ref len);
        }

        public static short TclB_Attrib(byte[] atqb, byte cid)
        {
            string answer;
            return GetCardAnswer(2, "atqb", out answer);
        }

        /// <summary>
        /// The card answers the APDUs that the file lists ("apdu = command : answer"), and no other.
        /// </summary>
        public static short Tcl_Exchange(byte cid, byte[] send, ushort sendLen, byte[] recv, ref ushort recvLen)
        {
            ushort family;
            byte[] uid;
            short ret = GetCard(out family, out uid);
            if (ret != 0)
            {
                return ret;
            }
            string command = BitConverter.ToString(send, 0, sendLen).Replace("-", "");
            foreach (KeyValuePair<string, string> line in ReadFile())
            {
                string[] apdu = line.Value.Split(':');
                if (line.Key == "apdu" && apdu.Length == 2 && Normalize(apdu[0]) == command)
                {
                    byte[] answer = Hex(apdu[1]);
                    if (answer.Length > recvLen)
                    {
                        return ERR_BUFFER_TOO_SMALL;
                    }
                    Array.Copy(answer, recv, answer.Length);
                    recvLen = (ushort)answer.Length;
                    return 0;
                }
            }
            return ERR_CARD_MUTE;
        }

        public static short Tcl_Deselect(byte cid)
        {
            ushort family;
            byte[] uid;
            return GetCard(out family, out uid);
        }

        /// <summary>
        /// The file's "key = value" lines in order; blank lines and '#' comments are skipped. Null
        /// when SPROX_READER names no readable file.
        /// </summary>
        private static List<KeyValuePair<string, string>> ReadFile()
        {
            string path = Environment.GetEnvironmentVariable("SPROX_READER");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equal = line.IndexOf('=');
                if (line.StartsWith("#") || equal < 0)
                {
                    continue;
                }
                lines.Add(new KeyValuePair<string, string>(line.Substring(0, equal).Trim().ToLowerInvariant(), line.Substring(equal + 1).Trim()));
            }
            return lines;
        }

        /// <summary>
        /// The value of the open reader's line named key: ERR_NOT_SUPPORTED when the reader has none.
        /// </summary>
        private static short Get(string key, out string value)
        {
            value = "";
            if (openPort == null)
            {
                return ERR_NOT_OPEN;
            }
            List<KeyValuePair<string, string>> file = ReadFile();
            if (file == null)
            {
                return ERR_NO_READER;
            }
            foreach (KeyValuePair<string, string> line in file)
            {
                if (line.Key == key)
                {
                    value = line.Value;
                    return 0;
                }
            }
            return ERR_NOT_SUPPORTED;
        }

        private static short GetWord(string key, ref UInt32 word)
        {
            string hex;
            short ret = Get(key, out hex);
            if (ret == 0)
            {
                word = Convert.ToUInt32(hex, 16);
            }
            return ret;
        }

        /// <summary>
        /// The card line: its family word in hex, then its UID in hex.
        /// </summary>
        private static short GetCard(out ushort family, out byte[] uid)
        {
            family = 0;
            uid = null;
            string card;
            short ret = Get("card", out card);
            if (ret == ERR_NOT_SUPPORTED)
            {
                return ERR_NO_CARD;
            }
            if (ret == 0)
            {
                string[] parts = card.Split(new char[] { ' ', '\t' }, 2);
                family = Convert.ToUInt16(parts[0], 16);
                uid = Hex(parts.Length > 1 ? parts[1] : "");
            }
            return ret;
        }

        /// <summary>
        /// The card's ATS or ATQB line, for a card of the given family only.
        /// </summary>
        private static short GetCardAnswer(ushort wantedFamily, string key, out string answer)
        {
            answer = "";
            ushort family;
            byte[] uid;
            short ret = GetCard(out family, out uid);
            if (ret == 0 && (family != wantedFamily || Get(key, out answer) != 0))
            {
                ret = ERR_WRONG_CARD;
            }
            return ret;
        }

        /// <summary>
        /// Copies data into a buffer whose room len gives; len then holds the count written.
        /// </summary>
        private static short Copy(byte[] data, byte[] buffer, ref byte len)
        {
            if (data.Length > len || data.Length > buffer.Length)
            {
                return ERR_BUFFER_TOO_SMALL;
            }
            Array.Copy(data, buffer, data.Length);
            len = (byte)data.Length;
            return 0;
        }

        private static string Normalize(string hex)
        {
            return hex.Replace(" ", "").Replace("\t", "").ToUpperInvariant();
        }

        private static byte[] Hex(string hex)
        {
            hex = Normalize(hex);
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }
    }
}
