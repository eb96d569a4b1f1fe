using System;
using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>This class provides confirm (Yes No) prompting for JOT, answered by button or the Y and N keys</summary>
    public partial class JotFormConfirm : Form
    {
        /// <summary>True when the user answered Yes</summary>
        public bool IsConfirm { get; private set; }

        public JotFormConfirm()
        {
            InitializeComponent();
        }

        #region methods

        /// <summary>Show the message and wait for the answer (see IsConfirm)</summary>
        public void GetConfirmation(string aMessage)
        {
            labelMessage.Text = aMessage;
            ShowDialog();
        }

        protected void Title(string aTitle)
        {
            Text = aTitle;
        }

        protected void buttonYes_Click(object sender, EventArgs e)
        {
            IsConfirm = true;
            Close();
        }

        protected void buttonNo_Click(object sender, EventArgs e)
        {
            IsConfirm = false;
            Close();
        }

        private void JotFormConfirm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Y: { buttonYes_Click(sender, e); break; }
                case Keys.N: { buttonNo_Click(sender, e); break; }
            }
        }

        #endregion
    }
}
