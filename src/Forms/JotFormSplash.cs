/*
 * A splash window with no logic beyond InitializeComponent.
 */
using System.Windows.Forms;

namespace DrareVo
{
    public partial class JotFormSplash : Form
    {
        public JotFormSplash()
        {
            InitializeComponent();
        }
    }
}
