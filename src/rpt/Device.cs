/*
 * Turns one binary device-search reply into plain strings. The struct is read either from an
 * unmanaged pointer or from an already-unmarshalled object, and its character fields, model code
 * and MAC bytes are then converted into the properties.
 */
using System;

using System.Runtime.InteropServices;

namespace RPT
{
    class Device
    {
        public string IP { get; set; }
        public string ID { get; set; }
        public string MAC { get; set; }
        public string DeviceName { get; set; }
        public string SystemVersion { get; set; }
        public string SystemMode { get; set; }

        /// <summary>
        /// x must be the search-reply struct, or the casts throw. Character arrays become strings
        /// with padding NULs trimmed from the end. Model codes 0 to 6 map to fixed labels, and any
        /// other code gets a fallback text.
        /// </summary>
        private void SetDeviceAttr(Object x)
        {
            IP = new string(((GokeDevSearchStruct)x).IPAddrStr).TrimEnd('\0');
            ID = new string(((GokeDevSearchStruct)x).IDStr).TrimEnd('\0');
            SystemVersion = new string(((GokeDevSearchStruct)x).SystemVersion).TrimEnd('\0');
            DeviceName = new string(((GokeDevSearchStruct)x).DeviceName).TrimEnd('\0');

            int sm = System.Convert.ToInt32(((GokeDevSearchStruct)x).SystemMode);
            switch (sm)
            {
                case 0: SystemMode = "RL-IP02";
                    break;
                case 1: SystemMode = "RL-IPC";
                    break;
                case 2: SystemMode = "RL-IP04";
                    break;
                case 3: SystemMode = "RL-B17WIFI";
                    break;
                case 4: SystemMode = "RL-IP03";
                    break;
                case 5: SystemMode = "RL-IPBOX";
                    break;
                case 6: SystemMode = "RL-B17WIFI-PS";
                    break;
                default: SystemMode = "What's the fuck";
                    break;
            }

            MAC = "";
            // Each char is taken as one byte and written as two uppercase hex digits with no
            // separators, so bytes 00 1A 2B become "001A2B".
            foreach (char c in ((GokeDevSearchStruct)x).MAC)
            {
                MAC = MAC + String.Format("{0:X2}", (byte)c);
            }
        }
        public Device(IntPtr structPtr)
        {
            // Copies exactly the struct's marshalled size from structPtr, so the pointer must
            // reference at least that many readable bytes. DeviceSearch forwards buffers of
            // exactly this size.
            int size = Marshal.SizeOf(typeof(GokeDevSearchStruct));
            byte[] bytes = new byte[size];
            Marshal.Copy(structPtr, bytes, 0, size);
            Object o = CommoAPI.BytesToStruct(bytes, typeof(GokeDevSearchStruct));
            SetDeviceAttr(o);
        }
        public Device(Object x)
        {
            SetDeviceAttr(x);
        }
    }
}
