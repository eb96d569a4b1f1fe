using System;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;

namespace DrareVo
{
    public class JotGrid : DataGridView
    {
        protected const String  CTRL_COMBO_BOX = "DataGridViewComboBoxColumn";
        
        #region Sites
        /// <summary>
        /// Call this once after construction: the focus, scroll and data-error handlers below are
        /// not attached until it runs.
        /// </summary>
        public void Events_Load()
        {
            this.DataError+= new DataGridViewDataErrorEventHandler(JotGrid_DataError);
            this.Enter+= new EventHandler(JotGrid_Enter);
            this.Leave+= new EventHandler(JotGrid_Leave);
            this.Scroll+= new ScrollEventHandler(JotGrid_Scroll);
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Matching is by substring, so every column whose name contains aField is cleared, not
        /// just one; an out-of-range row index, including -1, does nothing.
        /// </summary>
        public void ClearError(String aField, int aRowIndex)
        {
            if(aRowIndex > -1 & aRowIndex < Rows.Count)
            {
                foreach (DataGridViewColumn col in Columns)
                {
                    if (col.Name.Contains(aField)) {
                        Rows[aRowIndex].Cells[col.Name].ErrorText = "";
                    }
                }
            }           
        }
        /// <summary>
        /// Only the first column whose name contains aField is checked, so its error text alone
        /// decides the result; false when no column matches or the row is out of range.
        /// </summary>
        public bool isError(String aField, int aRowIndex)
        {
            bool error = false;
            if (aRowIndex > -1 & aRowIndex < Rows.Count)
            {
                foreach (DataGridViewColumn col in Columns)
                {
                    if (col.Name.Contains(aField))
                    {
                        error = Rows[aRowIndex].Cells[col.Name].ErrorText.Length > 0;
                        break;
                    }
                }
            }
            return error;
        }
        /// <summary>
        /// Returns the first matching column whose cell is not null, skipping null cells in earlier
        /// matches; an empty string means no match, an invalid row, or only null cells.
        /// </summary>
        public String GetValue(String aField, int aRowIndex)
        {
            String value = "";
            if (aRowIndex > -1 & aRowIndex < Rows.Count)
            {
                foreach (DataGridViewColumn col in Columns)
                {
                    if (col.Name.Contains(aField) && Rows[aRowIndex].Cells[col.Name].Value != null)
                    {
                        value = Rows[aRowIndex].Cells[col.Name].Value.ToString();
                        break;
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Removes every occurrence of the prefix, then drops the first three remaining characters;
        /// throws if fewer than three are left.
        /// </summary>
        public String GridPrefixRemove(String aField, String aGridPrefix)
        {
            return aField.Replace(aGridPrefix, "").Substring(3);
        }
        public String GridPrefixAdd(String aField, String aGridPrefix)
        {
            // For example, field "Name" with prefix "grd" gives "grd_Name".
            return String.Format("{0}_{1}", aGridPrefix, aField);
        }
        public void ResizeColumns()
        {
            AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
        }
        /// <summary>
        /// Writes the same value into every column whose name contains aField.
        /// </summary>
        public void SetValue(String aField, String aValue, int aRowIndex)
        {
            if (aRowIndex > -1 & aRowIndex < Rows.Count)
            {
                foreach (DataGridViewColumn col in Columns)
                {
                    if(col.Name.Contains(aField)){
                        Rows[aRowIndex].Cells[col.Name].Value = aValue;
                    }
                }
            }
        }
        /// <summary>
        /// While the grid lacks focus, the selection is painted with a white background and the
        /// foreColor text, so selected cells blend in.
        /// </summary>
        public void SetHideSelection()
        {
            DefaultCellStyle.SelectionBackColor = Color.White;
            DefaultCellStyle.SelectionForeColor = foreColor;
            Invalidate(); // Mono does not repaint on a cell style's colour change
        }
        public void SetShowSelection()
        {
            DefaultCellStyle.SelectionBackColor = Color.DarkViolet;
            DefaultCellStyle.SelectionForeColor = Color.White;
        }
        
        #endregion

        #region Private/Protected Members
        /// <summary>
        /// On first entry, if the grid has exactly one row, the top-left cell becomes current;
        /// this[0,0] needs at least one row and one column.
        /// </summary>
        private void JotGrid_Enter(object sender, EventArgs e)
        {
            if (!isEntered && CurrentCell != null && this[0,0].Visible)
            {
                if (RowCount == 1){
                    CurrentCell = this[0, 0];
                }
            }
            isEntered = true;
            SetShowSelection();
        }
        private void JotGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError keeps the grid from showing its default error dialog.
            e.Cancel = true;
        }
        private void JotGrid_Leave(object sender, EventArgs e)
        {
            isEntered = false;
            SetHideSelection();
        }
        private void JotGrid_Scroll(object sender, ScrollEventArgs e)
        {
            // DisplayedCells sizing measures only visible rows, so columns are refit after each
            // scroll.
            ResizeColumns();
        }


        /// <summary>
        /// Text colour for selected cells while the grid is unfocused.
        /// </summary>
        private Color foreColor = Color.Blue;
        private bool isEntered = false; // Mono raises Enter again as focus moves inside the grid, Windows only as it comes in
        #endregion
    }
}
