using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

namespace DorbeVik
{
    /// <summary>
    /// Lists the serial ports of the machine the program runs on.
    /// </summary>
    public static class Win32DeviceMgmt
    {
        public struct DeviceInfo
        {
            /// <summary>
            /// Port name as the reader API opens it, e.g. "COM3" or "/dev/ttyS0".
            /// </summary>
            public string name;
            public string description;
        }

        public static List<DeviceInfo> GetAllCOMPorts()
        {
            List<DeviceInfo> list = new List<DeviceInfo>();
            foreach (string port in SerialPort.GetPortNames())
            {
                DeviceInfo info = new DeviceInfo();
                info.name = port;
                info.description = GetDescription(port);
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// What Linux's sysfs says of the port: a USB interface's name or the firmware's device id.
        /// Empty where the machine has no such file, as on Windows.
        /// </summary>
        private static string GetDescription(string port)
        {
            string device = Path.Combine("/sys/class/tty", Path.GetFileName(port), "device");
            foreach (string file in new string[] { "interface", "firmware_node/hid" })
            {
                try
                {
                    string text = File.ReadAllText(Path.Combine(device, file)).Trim();
                    if (text.Length > 0)
                    {
                        return text;
                    }
                }
                catch (Exception)
                {
                    // No such file on this machine: try the next one
                }
            }
            return "";
        }
    }
}
