// Stand-in for the Delcom USB driver library (DelcomDLL.dll) with only the calls JotDelcom makes. Its one
// device is a Set/Haul switch, attached when the environment variable DELCOM_LEDS names a file; each LED
// change appends a line with both LEDs' states to it ("Set flash, Haul off"; states on, off, flash).

using System;
using System.IO;
using System.Text;

namespace DrareVo
{
    internal static class DelcomDll
    {
        private static readonly string[] MODES = { "off", "on", "flash" };
        private static string[] leds = { "off", "off" };
        private static string file;

        public static uint DelcomGetNthDevice(uint aType, uint aNth, StringBuilder aName)
        {
            string file = Environment.GetEnvironmentVariable("DELCOM_LEDS");
            if (aNth > 0 || string.IsNullOrEmpty(file)) { return 0; }
            aName.Append(file);
            return 1;
        }

        public static IntPtr DelcomOpenDevice(StringBuilder aName, uint aMode)
        {
            file = aName.ToString();
            return new IntPtr(1);
        }

        public static uint DelcomLEDControl(IntPtr aDevice, uint aColor, uint aMode)
        {
            leds[aColor] = MODES[aMode];
            File.AppendAllText(file, string.Format("Set {0}, Haul {1}\n", leds[0], leds[1]));
            return 0;
        }
    }
}
