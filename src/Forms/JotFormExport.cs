/*
 * Exports one fishing year's Haul data to a file in a folder the user picks. The year list comes
 * from the Haul log with the last year selected, and Export stays disabled until a folder is
 * chosen. JotDbDfo.Export receives the year, the folder with a trailing separator and the file
 * name. An empty return means success; any other text is shown as the failure reason.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>This class exports a fishing year's haul strings to the DFO file in a chosen folder</summary>
    public partial class JotFormExport : Form
    {
        #region Constants
        private const string MSG_EXPORT_DONE = "Export file written to {0}";
        private const string MSG_EXPORT_FAILED = "Export failed - {0}";
        private const string MSG_FOLDER_TITLE = "Select the folder where the export file will be saved";
        #endregion

        public JotFormExport()
        {
            InitializeComponent();
        }

        #region methods

        private void JotFormExport_Load(object sender, EventArgs e)
        {
            foreach (string year in new JotDbLogHaul().GetFishingYears())
            {
                comboBoxFishingYear.Items.Add(year);
            }
            // With no years, Count - 1 is -1, which clears the selection instead of throwing and
            // leaves the year text empty.
            comboBoxFishingYear.SelectedIndex = comboBoxFishingYear.Items.Count - 1;
        }

        private void buttonFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = MSG_FOLDER_TITLE;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxFolder.Text = folderBrowserDialog.SelectedPath;
                    buttonExport.Enabled = true;
                }
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // A separator is appended only when missing, so the folder joins the year and file
            // name cleanly.
            string folder = textBoxFolder.Text.EndsWith(Path.DirectorySeparatorChar.ToString()) ? textBoxFolder.Text : textBoxFolder.Text + Path.DirectorySeparatorChar;
            string result = new JotDbDfo().Export(comboBoxFishingYear.Text, folder, JotDbDfo.DB_FILE);
            labelMessage.Text = result.Length == 0 ? string.Format(MSG_EXPORT_DONE, string.Format("{0}{1}{2}", folder, comboBoxFishingYear.Text, JotDbDfo.DB_FILE)) : string.Format(MSG_EXPORT_FAILED, result);
            Cursor = Cursors.Default;
        }

        #endregion
    }
}
