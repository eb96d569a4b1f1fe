using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>This class asks whether to send a satellite test message</summary>
    public partial class JotFormTest : Form
    {
        /// <summary>True when the user chose to send the test message</summary>
        public bool IsTest { get { return DialogResult == DialogResult.OK; } }

        public JotFormTest()
        {
            InitializeComponent();
        }
    }
}
