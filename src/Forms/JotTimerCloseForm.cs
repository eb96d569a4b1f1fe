/*
 * Closes a window found by its exact title when a one-shot 60-second Forms timer fires. Create it
 * before showing the window, and Stop or Dispose it once the window is answered; otherwise the
 * tick still closes any window with that title. The tick needs the UI thread's message loop
 * running, as ShowDialog keeps it. On Windows it finds the top-level window through user32 and
 * sends WM_CLOSE; elsewhere it closes the first open form with that title.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>This class closes the window with the given title when nobody answered it in time</summary>
    public class JotTimerCloseForm : IDisposable
    {
        #region Constants
        private const uint WM_CLOSE = 0x0010;
        #endregion

        /// <summary>Time (milliseconds) given to answer the window</summary>
        private static int closeInterval = 60000;
        private string title;
        private Timer timer;

        public JotTimerCloseForm(string aTitle)
        {
            title = aTitle;
            timer = new Timer();
            timer.Interval = closeInterval;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        #region methods

        public void Stop()
        {
            timer.Stop();
        }

        public void Close()
        {
            Stop();
            timer.Dispose();
        }

        public void Dispose()
        {
            Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire only once.
            Stop();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // FindWindow returns the first top-level window with this title, whatever process
                // owns it.
                IntPtr window = FindWindow(null, title);
                if (window != IntPtr.Zero) { SendMessage(window, WM_CLOSE, IntPtr.Zero, IntPtr.Zero); }
            }
            else
            {
                // Mono: the dialog is a managed form
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Text == title) { form.Close(); break; }
                }
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        #endregion
    }
}
