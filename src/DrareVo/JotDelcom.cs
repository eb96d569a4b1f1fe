using System;
using System.Runtime.InteropServices;
using System.Text;
using Delcom;

namespace DrareVo
{
    /// <summary>The external Set/Haul switch (a Delcom USB HID device): its Set and Haul LEDs.
    /// The switch's buttons send Ctrl+F5 and Ctrl+F8 (see JotHotKeySwitch).</summary>
    public class JotDelcom
    {
        #region Constants

        private const uint USBDELVI = 2;
        private const uint LED_SET = 0;  // green
        private const uint LED_HAUL = 1; // red
        private const uint LED_OFF = 0;
        private const uint LED_ON = 1;
        private const uint LED_FLASH = 2;

        #endregion

        private IntPtr device = IntPtr.Zero;

        /// <summary>Find and open the first switch; none attached leaves every call doing nothing.</summary>
        public JotDelcom()
        {
            StringBuilder name = new StringBuilder(512);
            if (DelcomDll.DelcomGetNthDevice(USBDELVI, 0, name) != 0) { device = DelcomDll.DelcomOpenDevice(name, 0); }
        }

        #region LEDs

        /// <summary>Both LEDs on: switch is ready.</summary>
        public void SetLedOn() { setLed(LED_ON, LED_ON); }

        /// <summary>Both LEDs off: switch is off.</summary>
        public void SetLedOff() { setLed(LED_OFF, LED_OFF); }

        /// <summary>Both LEDs flashing: failed to transmit a Set or Haul string.</summary>
        public void SetLedFlash() { setLed(LED_FLASH, LED_FLASH); }

        /// <summary>Set LED flashing, Haul LED off: transmitting a Set string.</summary>
        public void SetLedFlashSet() { setLed(LED_FLASH, LED_OFF); }

        /// <summary>Set LED off, Haul LED flashing: transmitting a Haul string.</summary>
        public void SetLedFlashHaul() { setLed(LED_OFF, LED_FLASH); }

        private void setLed(uint aSet, uint aHaul)
        {
            if (device != IntPtr.Zero)
            {
                DelcomDll.DelcomLEDControl(device, LED_SET, aSet);
                DelcomDll.DelcomLEDControl(device, LED_HAUL, aHaul);
            }
        }

        #endregion
    }
}

namespace Delcom
{
    /// <summary>The Delcom USB driver library's calls JotDelcom makes. Off Windows the stand-in
    /// stubs/DelcomDll.cs declares DrareVo.DelcomDll, which JotDelcom (in namespace DrareVo) finds
    /// before this one, so this is only called on Windows.</summary>
    internal static class DelcomDll
    {
        [DllImport("DelcomDLL.dll")]
        public static extern uint DelcomGetNthDevice(uint aType, uint aNth, StringBuilder aName);

        [DllImport("DelcomDLL.dll")]
        public static extern IntPtr DelcomOpenDevice(StringBuilder aName, uint aMode);

        [DllImport("DelcomDLL.dll")]
        public static extern uint DelcomLEDControl(IntPtr aDevice, uint aColor, uint aMode);
    }
}
