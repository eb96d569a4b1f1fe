using System;
using System.Runtime.InteropServices;

namespace DrareVo
{
    public static class JotSleep
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint aFlags);

        /// <summary>
        /// Keep the computer from sleeping.
        /// </summary>
        public static void Prevent()
        {
            SetState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
        }

        /// <summary>
        /// Let the computer sleep again.
        /// </summary>
        public static void Allow()
        {
            SetState(ES_CONTINUOUS);
        }

        private static void SetState(uint aFlags)
        {
            try { SetThreadExecutionState(aFlags); }
            catch (DllNotFoundException) { } // no kernel32 (not Windows)
            catch (EntryPointNotFoundException) { }
        }
    }
}
