using System;
using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>A hot key (the external Set/Haul switch's buttons send Ctrl+F5 and Ctrl+F8), registered with
    /// the application's own message loop: a message filter that sees every key-down before the windows do.</summary>
    public class JotHotKeySwitch : IMessageFilter
    {
        #region Constants

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        #endregion

        public enum ModifierKeys
        {
            Control = (int)Keys.Control
        }

        private Keys hotKey;

        public event EventHandler<JotHotKeySwitchPressedEventArgs> KeyPressed;

        /// <summary>Raise KeyPressed when aKey is pressed with aModifier held.</summary>
        public void RegisterHotKey(ModifierKeys aModifier, Keys aKey)
        {
            hotKey = aKey | (Keys)aModifier;
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if ((m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN) && ((Keys)(int)m.WParam | Control.ModifierKeys) == hotKey)
            {
                KeyPressed?.Invoke(this, new JotHotKeySwitchPressedEventArgs(hotKey & Keys.KeyCode));
                return true;
            }
            return false;
        }
    }

    public class JotHotKeySwitchPressedEventArgs : EventArgs
    {
        public JotHotKeySwitchPressedEventArgs(Keys aKey)
        {
            Key = aKey;
        }

        public Keys Key { get; private set; }
    }
}
