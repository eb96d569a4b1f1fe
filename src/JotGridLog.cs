/*
 * Turns a JotGrid into a grid whose behaviour depends on a GridType chosen with SetGridType. It
 * loads rows from a JotDb subtype given to SetDb, formats and checks cells, and writes accepted
 * edits back through that same object. It reports button clicks, settings edits, drag-and-drop set
 * assignment, and row or scroll movement to the host through the Cmd events. Nothing loads until
 * both the grid type and the database object are set and Display or DisplayYear is called. An edit
 * passes CellValidating, which may put error text on the cell, then CellValidated, which saves
 * only when that text is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using JotEventArgs;

namespace DrareVo {
    public class JotGridLog : JotGrid
    {
        /// <summary>
        /// Every Cmd event below has the same (Command, CmdEventArgs) shape, and the Command value
        /// each raise passes always names the event being raised, so one method with that signature
        /// can subscribe to several events and switch on the Command.
        /// </summary>
        public delegate void CmdAssignSetEventHanlder(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdAssignSetEventHanlder CmdAssignSet;

        public delegate void CmdClearSetEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdClearSetEventHandler CmdClearSet;

        public delegate void CmdConnectEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdConnectEventHandler CmdConnect;

        public delegate void CmdComPortEventHandler(Command aCMd, CmdEventArgs aCmdEventArgs);
        public event CmdComPortEventHandler CmdComPort;

        public delegate void CmdDeleteEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdDeleteEventHandler CmdDelete;

        public delegate void CmdGpsEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdGpsEventHandler CmdGps;

        public delegate void CmdLatLongFormatHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdLatLongFormatHandler CmdLatLongFormat;

        public delegate void CmdMessageEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdMessageEventHandler CmdMessage;

        public delegate void CmdSampleEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdSampleEventHandler CmdSample;

        public delegate void CmdSynchronizeRowEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdSynchronizeRowEventHandler CmdSynchronizeRow;

        public delegate void CmdSynchronizeScrollEventHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdSynchronizeScrollEventHandler CmdSynchronizeScroll;

        public delegate void CmdTimeZoneHandler(Command aCmd, CmdEventArgs aCmdEventArgs);
        public event CmdTimeZoneHandler CmdTimeZone;

        public delegate void CmdVersionHandler(Command aCmd, CmdEventArgs aCmdEvnetArgs);
        public event CmdVersionHandler CmdVersion;

        /// <summary>
        /// Column name prefix: SetDataPropertyName binds only columns whose names start with it,
        /// and the handlers compare names after GridPrefixRemove has been given this prefix.
        /// </summary>
        private const string GRID_LOG = "grid_";

        /// <summary>
        /// CellClick tests whether a column name contains one of these substrings rather than
        /// equals it, so any column whose name includes, for example, cmd_delete counts as the
        /// delete button.
        /// </summary>
        private const string GRID_CMD_CLEAR_SET = "cmd_clear_set";
        private const string GRID_CMD_DELETE = "cmd_delete";
        private const string GRID_CMD_CONNECT = "cmd_connect";
        private const string GRID_CMD_GPS = "cmd_gps";
        private const string GRID_CMD_SAMPLE = "cmd_sample";
        private const string GRID_CMD_TEST = "cmd_test";
        private const string GRID_CMD_VERSION = "cmd_version";

        /// <summary>
        /// Shared formatter that CellFormatting uses for every latitude and longitude cell, with
        /// LatLongFormat as the format argument.
        /// </summary>
        private JotLatLongFormat jotLatLongFormat;

        /// <summary>
        /// Database object that Display, DisplayYear and the save paths cast to the subtype for the
        /// current gridType. While it is null, those paths skip their database work.
        /// </summary>
        private JotDb jotDb;

        /// <summary>
        /// Selects which branch every handler takes. None, and any type a given switch does not
        /// list, makes that handler do nothing specific.
        /// </summary>
        public enum GridType { Default, HaulString, TableTrap, SetString, Satellite, None }

        public enum Command { AssignSet, ClearSet, Connect, ComPort, Delete, GPS, LatLongFormat, Message, RefreshDisplay, Sample, SynchronizeScroll, SynchronizeRow, TimeZone, Version }

        /// <summary>
        /// Changed only through SetGridType.
        /// </summary>
        private GridType gridType { get; set; }

        /// <summary>
        /// System time zone id that CellFormatting converts stored UTC dates into. An id
        /// FindSystemTimeZoneById cannot find makes each date cell throw, raise CmdMessage and keep
        /// its raw value.
        /// </summary>
        public string TimeZoneId { get; set; }

        /// <summary>
        /// Format name handed to JotLatLongFormat.Format for every coordinate cell.
        /// </summary>
        public string LatLongFormat { get; set; }

        public JotGridLog() : base()
        {
            // Starting as None keeps the click, format, save and drag branches inert until
            // SetGridType is called.
            gridType = GridType.None;

            // Handlers are wired once here. RowEnter and Scroll can later be detached and
            // reattached with SetRowEnterEvent and SetScrollEvent.
            CellClick += new DataGridViewCellEventHandler(JotGridLog_CellClick);
            CellFormatting += new DataGridViewCellFormattingEventHandler(JotGridLog_CellFormatting);
            CellValidated += new DataGridViewCellEventHandler(JotGridLog_CellValidated);
            CellValidating += new DataGridViewCellValidatingEventHandler(JotGridLog_CellValidating);

            DragDrop += new DragEventHandler(JotGridLog_DragDrop);
            DragEnter += new DragEventHandler(JotGridLog_DragEnter);

            EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(JotGridLog_EditingControlShowing);

            LatLongFormat = JotLatLongFormat.DEFAULT_FORMAT;

            MouseMove += new MouseEventHandler(JotGridLog_MouseMove);

            RowEnter += new DataGridViewCellEventHandler(JotGridLog_RowEnter);

            Scroll += new ScrollEventHandler(JotGridLog_Scroll);

            // Default zone id used for date display until the host assigns TimeZoneId.
            TimeZoneId = "Pacific Standard Time";

            jotLatLongFormat = new JotLatLongFormat();

            // No database object until SetDb supplies one.
            jotDb = null;
        }

        /// <summary>
        /// Loads rows for the current grid type by binding DataSource to the Get() result of jotDb
        /// cast to the matching subtype. SetDb must therefore have received that subtype, or the
        /// cast throws InvalidCastException. A null jotDb leaves the rows as they are, and None or
        /// an unlisted type does nothing.
        /// </summary>
        public void Display()
        {
            switch (gridType)
            {
                case GridType.Default:
                    if (jotDb != null)
                    {
                        DataSource = ((JotDbLogDefault)jotDb).Get();
                        // Only the Default and Satellite grids resize rows to their content after
                        // loading.
                        AutoResizeRows();
                    }
                    break;
                case GridType.HaulString:
                    if (jotDb != null)
                    {
                        DataSource = ((JotDbLogHaul)jotDb).Get();
                    }
                    break;
                case GridType.Satellite:
                    // The Satellite grid is not bound to data. Clearing and then adding leaves
                    // exactly one empty row for direct entry, however often Display runs.
                    Rows.Clear();
                    Rows.Add();
                    AutoResizeRows();
                    break;
                case GridType.SetString:
                    if (jotDb != null)
                    {
                        DataSource = ((JotDbLogSet)jotDb).Get();
                    }
                    break;
                case GridType.TableTrap:
                    if (jotDb != null)
                    {
                        DataSource = ((JotDbTableTrap)jotDb).Get();
                    }
                    break;
            }
        }

        /// <summary>
        /// Reloads rows limited to the given fishing year, passing the string unchanged to the
        /// Get(string) overload of the haul or set object. Other grid types, or a null jotDb,
        /// ignore the call.
        /// </summary>
        public void DisplayYear(string aFishingYear)
        {
            switch (gridType)
            {
                case GridType.HaulString:

                    if (jotDb != null)
                    {
                        DataSource = ((JotDbLogHaul)jotDb).Get(aFishingYear); 
                    }
                    break;
                case GridType.SetString:

                    if (jotDb != null)
                    {
                        DataSource = ((JotDbLogSet)jotDb).Get(aFishingYear);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills the item lists of combo-box columns, found by their runtime type name containing
        /// CTRL_COMBO_BOX, according to their name after the prefix is removed. Trap and weight
        /// columns are bound to tables with display and value members. The lat/long format and time
        /// zone columns get plain string items. Columns with other names keep their items. Each
        /// call creates fresh database and format objects to read the lists.
        /// </summary>
        public void SetComboBox()
        {
            {
                foreach (DataGridViewColumn gvc in Columns)
                {

                    if (gvc.GetType().ToString().Contains(CTRL_COMBO_BOX))
                    {
                        DataGridViewComboBoxColumn comboBoxColumn = (DataGridViewComboBoxColumn)gvc;

                        string strName = GridPrefixRemove(comboBoxColumn.Name, GRID_LOG);

                        switch (strName)
                        {
                            case "haul_trap_type_1":
                            case "haul_trap_type_2":
                            case "haul_trap_type_3":
                            case "default_trap_type_1":
                            case "default_trap_type_2":
                            case "default_trap_type_3":
                                // Trap columns show and store the same trap_code field.
                                SetComboBox(ref comboBoxColumn, new JotDbTableTrap().GetCodes(), "trap_code", "trap_code");
                                break;
                            case "default_weight_unit_catch":
                            case "default_weight_unit_octopus":
                            case "haul_wgt_unit_catch":
                            case "haul_wgt_unit_octopus":
                                // Weight unit columns show unit_description but store unit_code,
                                // so CellValidated saves the code it reads from SelectedValue
                                // rather than the text shown.
                                SetComboBox(ref comboBoxColumn, new JotDbTableWeight().Get(), "unit_description", "unit_code");
                                break;
                            case "default_lat_long_format":
                                // Lat/long formats are added as plain strings, so the stored value
                                // is the format text itself.
                                SetComboBox(ref comboBoxColumn, new JotLatLongFormat().Get());
                                break;
                            case "default_time_zone":
                                // Built from the id of every time zone the system reports and then
                                // sorted. These are the same kind of id that TimeZoneId holds and
                                // CellFormatting looks up.
                                List<string> timeZones = new List<string>();
                                foreach (var timeZone in TimeZoneInfo.GetSystemTimeZones())
                                {
                                    timeZones.Add(timeZone.Id);
                                }
                                timeZones.Sort();
                                SetComboBox(ref comboBoxColumn, timeZones);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null argument is ignored and the previous object stays in use, so this method cannot
        /// detach the grid from its database.
        /// </summary>
        public void SetDb(JotDb aJotDb)
        {
            if (aJotDb != null)
                this.jotDb = aJotDb;
        }

        /// <summary>
        /// Sets DataPropertyName on each column whose name starts with the prefix to the result of
        /// GridPrefixRemove, the same name the handlers switch on. Columns without the prefix keep
        /// whatever DataPropertyName they had.
        /// </summary>
        public void SetDataPropertyName()
        {
            {
                foreach (DataGridViewColumn gvc in Columns)
                {
                    if (gvc.Name.StartsWith(GRID_LOG))
                    {
                        gvc.DataPropertyName = GridPrefixRemove(gvc.Name, GRID_LOG);
                    }
                }
            }
        }

        /// <summary>
        /// Only records the mode. Rows are not reloaded, so Display or DisplayYear must follow for
        /// data of the new type to appear.
        /// </summary>
        public void SetGridType(GridType aGridType)
        {
            gridType = aGridType;
        }

        /// <summary>
        /// Removing before adding keeps this handler subscribed at most once, because removing a
        /// handler that is not attached is a no-op. False detaches it, so row changes stop raising
        /// CmdSynchronizeRow.
        /// </summary>
        public void SetRowEnterEvent(bool isOn)
        {
            if (isOn)
            {
                RowEnter -= new DataGridViewCellEventHandler(JotGridLog_RowEnter);
                RowEnter += new DataGridViewCellEventHandler(JotGridLog_RowEnter);
            }
            else
            {
                RowEnter -= new DataGridViewCellEventHandler(JotGridLog_RowEnter);
            }
        }

        /// <summary>
        /// Each true call adds one subscription and each false call removes one, counted together
        /// with the one the constructor made. Calls should therefore be paired to avoid
        /// CmdSynchronizeScroll firing more than once per scroll.
        /// </summary>
        public void SetScrollEvent(bool isOn)
        {
            if (isOn)
            {
                Scroll += new ScrollEventHandler(JotGridLog_Scroll);
            }
            else
            {
                Scroll -= new ScrollEventHandler(JotGridLog_Scroll);
            }
        }

        /// <summary>
        /// Turns clicks on command columns into Cmd events. Clicks on row or column headers carry
        /// index -1 and are ignored.
        /// </summary>
        private void JotGridLog_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    switch (gridType)
                    {
                        // The click arguments e travel inside CmdEventArgs, so the subscriber can
                        // tell which row was clicked. Both tests run independently of each other.
                        case GridType.HaulString:
                            // DataPropertyName="cmd_delete"
                            if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_DELETE))
                            {
                                CmdDelete(Command.Delete, new CmdEventArgs(e));
                            }
                            // DataPropertyName="cmd_clear_set"
                            if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_CLEAR_SET))
                            {
                                CmdClearSet(Command.ClearSet, new CmdEventArgs(e));
                            }
                            break;
                        case GridType.SetString:
                            // DataPropertyName="cmd_delete"
                            if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_DELETE))
                            {
                                CmdDelete(Command.Delete, new CmdEventArgs(e));
                            }
                            break;
                        // The Satellite branch is an else-if chain, so only the first matching
                        // command substring raises its event. Each event is raised only when it
                        // has a subscriber.
                        case GridType.Satellite:
                            // DataPropertyName="cmd_connect"
                            if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_CONNECT))
                            {
                                if (CmdConnect != null)
                                {
                                    CmdConnect(Command.Connect, new CmdEventArgs(e));
                                }
                            }
                            // DataPropertyName="cmd_gps"
                            else if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_GPS))
                            {
                                if (CmdGps != null)
                                {
                                    CmdGps(Command.GPS, new CmdEventArgs(e));
                                }
                            }
                            // DataPropertyName="cmd_sample"
                            else if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_SAMPLE))
                            {
                                if (CmdSample != null)
                                {
                                    CmdSample(Command.Sample, new CmdEventArgs(e));
                                }
                            }
                            // DataPropertyName="cmd_version"
                            else if (Columns[e.ColumnIndex].Name.Contains(GRID_CMD_VERSION))
                            {
                                if(CmdVersion != null)
                                {
                                    CmdVersion(Command.Version, new CmdEventArgs(e));
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the displayed value: UTC dates become text in the TimeZoneId zone,
        /// coordinates go through JotLatLongFormat, and a Satellite authorization is masked. Header
        /// rows and null values are skipped, but DBNull is not null and reaches the switch. Any
        /// exception inside, such as a failed cast or an unknown zone id, becomes a CmdMessage, and
        /// the cell keeps its unformatted value.
        /// </summary>
        private void JotGridLog_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.Value != null)
                {
                    string strName = GridPrefixRemove(Columns[e.ColumnIndex].Name, GRID_LOG);

                    try
                    {
                        switch (gridType)
                        {
                            case GridType.HaulString:
                                switch (strName)
                                {
                                    case "haul_date":
                                        // The pattern shows the month abbreviation, two spaces,
                                        // the two-digit day, three spaces and a 24-hour
                                        // hour:minute time.
                                        e.Value = (TimeZoneInfo.ConvertTimeFromUtc((DateTime)e.Value, TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId))).ToString("MMM  dd   HH:mm");
                                        break;
                                    case "haul_latitude":
                                    case "haul_longitude":
                                        e.Value = jotLatLongFormat.Format(e.Value.ToString(), LatLongFormat);
                                        break;
                                    case "haul_set_date":
                                        // A haul's set date can be DBNull and is then left as it
                                        // is, because the DateTime cast would throw on it.
                                        if (e.Value != DBNull.Value)
                                        {
                                            e.Value = (TimeZoneInfo.ConvertTimeFromUtc((DateTime)e.Value, TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId))).ToString("MMM  dd   HH:mm");
                                        }
                                        break;
                                    case "haul_set_latitude":
                                    case "haul_set_longitude":
                                        e.Value = jotLatLongFormat.Format(e.Value.ToString(), LatLongFormat);
                                        break;
                                }
                                break;
                            case GridType.SetString:
                                switch (strName)
                                {
                                    case "set_date":
                                        e.Value = (TimeZoneInfo.ConvertTimeFromUtc((DateTime)e.Value, TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId))).ToString("MMM  dd   HH:mm");
                                        break;
                                    case "set_latitude":
                                    case "set_longitude":
                                        e.Value = jotLatLongFormat.Format(e.Value.ToString(), LatLongFormat);
                                        break;
                                }
                                break;
                            case GridType.Satellite:
                                switch(strName)
                                {
                                    // The real value is kept in the cell's Tag and only asterisks
                                    // are shown. JotGridLog_EditingControlShowing later copies the
                                    // Tag back into the editor. An empty value sets both Tag and
                                    // display to an empty string, so no earlier Tag survives.
                                    case "satellite_sample_authorization":
                                        if (e.Value.ToString().Length > 0)
                                        {
                                            Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = e.Value;
                                            e.Value = "*********";
                                        }
                                        else
                                        {
                                            Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = e.Value = "";
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    catch (Exception error)
                    {
                        if (CmdMessage != null)
                        {
                            CmdMessage(Command.Message, new CmdEventArgs(string.Format("Error: {0}", error.Message)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves an accepted edit. It runs only while the cell is in edit mode, only for a row
        /// index still inside Rows, and only when CellValidating left no error text on the cell.
        /// Haul and set rows are updated by the haul_id or set_id read from the same row. The
        /// Default grid is updated by property name with no row id. Any exception becomes a
        /// CmdMessage instead of leaving the handler.
        /// </summary>
        private void JotGridLog_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (IsCurrentCellInEditMode)
            {
                if (e.RowIndex > -1 && e.RowIndex < Rows.Count)
                {
                    if (Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText.Length == 0)
                    {
                        // For a combo box, SelectedValue is used, falling back to the editor text
                        // when it is null.
                        string strValue = EditingControl is ComboBox ? (((ComboBox)EditingControl).SelectedValue ?? EditingControl.Text).ToString() : EditingControl.Text; // the edit itself: Mono raises CellValidated before committing it
                        // The column name after GridPrefixRemove is the field name passed to the
                        // database Update methods.
                        string strPropertyName = GridPrefixRemove(Columns[e.ColumnIndex].Name, GRID_LOG);

                        try
                        {
                            switch (gridType)
                            {
                                case GridType.HaulString:
                                    if (jotDb != null)
                                    {
                                        ((JotDbLogHaul)jotDb).Update(strPropertyName, strValue, GetValue("haul_id", e.RowIndex));
                                    }
                                    break;
                                case GridType.Default:
                                    if (jotDb != null)
                                    {
                                        ((JotDbLogDefault)jotDb).Update(strPropertyName, strValue);
                                    }
                                    // After a default time zone or lat/long format edit,
                                    // subscribers are told so they can react. This grid does not
                                    // change its own TimeZoneId or LatLongFormat here.
                                    if (strPropertyName.Contains("default_time_zone"))
                                    {
                                        if (CmdTimeZone != null)
                                        {
                                            CmdTimeZone(Command.TimeZone, new CmdEventArgs(e));
                                        }
                                    }
                                    else if (strPropertyName.Contains("default_lat_long_format"))
                                    {
                                        if (CmdLatLongFormat != null)
                                        {
                                            CmdLatLongFormat(Command.LatLongFormat, new CmdEventArgs(e));
                                        }
                                    }
                                    break;
                                // Every edited Satellite cell, whatever its column, raises
                                // CmdComPort carrying the edited text, and nothing is written to
                                // jotDb.
                                case GridType.Satellite:
                                    if (CmdComPort != null)
                                    {
                                        CmdComPort(Command.ComPort, new CmdEventArgs(strValue));
                                    }
                                    break;
                                case GridType.SetString:
                                    if (jotDb != null)
                                    {
                                        ((JotDbLogSet)jotDb).Update(strPropertyName, strValue, GetValue("set_id", e.RowIndex));
                                    }
                                    break;
                            }
                        }
                        catch(Exception error)
                        {
                            if (CmdMessage != null)
                            {
                                CmdMessage(Command.Message, new CmdEventArgs(string.Format("Error: {0}", error.Message)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks an edit before it is committed, only in edit mode and only when the new text
        /// differs from what the cell shows. It never cancels the edit. A rejected value gets
        /// ErrorText, which stops JotGridLog_CellValidated from saving it while the typed text
        /// stays visible. Old error text is cleared first, so a corrected value can save.
        /// </summary>
        private void JotGridLog_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if(IsCurrentCellInEditMode && Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString() != e.FormattedValue.ToString())
            {
                Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";

                string strPropertyName = GridPrefixRemove(Columns[e.ColumnIndex].Name, GRID_LOG);

                try
                {

                    switch (gridType)
                    {
                        case GridType.Default:
                            switch (strPropertyName)
                            {
                                // if Max Depth is less than Min Depth as was entered then error unless Min Depth was null
                                case "default_max_depth":
                                    // An empty max depth is accepted without comparison. So is a
                                    // text that either TryParse rejects, since no error is set
                                    // then.
                                    if (e.FormattedValue.ToString().Length > 0)
                                    {
                                        string strMinDepth = GetValue("default_min_depth", e.RowIndex);
                                        if (strMinDepth.Length > 0)
                                        {
                                            int minDepth = 0, maxDepth = 0;
                                            if (int.TryParse(e.FormattedValue.ToString(), out maxDepth) && int.TryParse(strMinDepth, out minDepth))
                                            {
                                                // With min 30 in its cell, entering max 20 gives 30
                                                // > 20 and the error. Equal values pass.
                                                if (minDepth > maxDepth)
                                                {
                                                    Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Value not saved, maximum depth cannot be less than minimum depth, reenter";
                                                }
                                                else if (isError("default_min_depth", e.RowIndex))
                                                {
                                                    ClearError("default_min_depth", e.RowIndex);

                                                    if (jotDb != null)
                                                    {
                                                        ((JotDbLogDefault)jotDb).Update("default_min_depth", GetValue("default_min_depth", e.RowIndex));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                // if Min Depth is greater than Max Depth as was entered then error unless Max Depth was null
                                case "default_min_depth":
                                    // Mirror of the max depth rule with the roles swapped. A valid
                                    // min clears and saves a max that was flagged earlier.
                                    if (e.FormattedValue.ToString().Length > 0)
                                    {
                                        string strMaxDepth = GetValue("default_max_depth", e.RowIndex);
                                        if (strMaxDepth.Length > 0)
                                        {
                                            int minDepth = 0, maxDepth = 0;
                                            if (int.TryParse(e.FormattedValue.ToString(), out minDepth) && int.TryParse(strMaxDepth, out maxDepth))
                                            {
                                                if (minDepth > maxDepth)
                                                {
                                                    Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Value not saved, minimum depth cannot be greater than maximum depth, reenter";
                                                }
                                                else if (isError("default_max_depth", e.RowIndex))
                                                {
                                                    ClearError("default_max_depth", e.RowIndex);

                                                    if (jotDb != null)
                                                    {
                                                        ((JotDbLogDefault)jotDb).Update("default_max_depth", GetValue("default_max_depth", e.RowIndex));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            break;
                        case GridType.HaulString:
                            switch (strPropertyName)
                            {
                                // if Oct Kept Weight and there is a value entered then error value is not a valid
                                // decimal number.
                                case "haul_oct_wgt_kpt":
                                // The KeyPress filter allows any number of points, so text such as
                                // 1.2.3 can reach this check, where float.TryParse fails and the
                                // cell is flagged. Empty text is allowed.
                                case "haul_oct_wgt_rel":
                                    float floatValue = 0;
                                    if (e.FormattedValue.ToString().Length > 0 && !float.TryParse(e.FormattedValue.ToString(), out floatValue))
                                    {
                                        Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Value not saved, invalid decimal number, reenter";
                                    }
                                    break;
                                // if Max Depth is less than Min Depth as was entered then error unless Min Depth was null
                                case "haul_max_depth":
                                    if (e.FormattedValue.ToString().Length > 0)
                                    {
                                        string strMinDepth = GetValue("haul_min_depth", e.RowIndex);
                                        if (strMinDepth.Length > 0)
                                        {
                                            int minDepth = 0, maxDepth = 0;
                                            if (int.TryParse(e.FormattedValue.ToString(), out maxDepth) && int.TryParse(strMinDepth, out minDepth))
                                            {
                                                if (minDepth > maxDepth)
                                                {
                                                    Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Value not saved, maximum depth cannot be less than minimum depth, reenter";
                                                }
                                                else if (isError("haul_min_depth", e.RowIndex))
                                                {
                                                    ClearError("haul_min_depth", e.RowIndex);

                                                    if (jotDb != null)
                                                    {
                                                        ((JotDbLogHaul)jotDb).Update("haul_min_depth", GetValue("haul_min_depth", e.RowIndex), GetValue("haul_id", e.RowIndex));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                // if Min Depth is greater than Max Depth as was entered then error unless Max Depth was null
                                case "haul_min_depth":
                                    if (e.FormattedValue.ToString().Length > 0)
                                    {
                                        string strMaxDepth = GetValue("haul_max_depth", e.RowIndex);
                                        if (strMaxDepth.Length > 0)
                                        {
                                            int minDepth = 0, maxDepth = 0;
                                            if (int.TryParse(e.FormattedValue.ToString(), out minDepth) && int.TryParse(strMaxDepth, out maxDepth))
                                            {
                                                if (minDepth > maxDepth)
                                                {
                                                    Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Value not saved, minimum depth cannot be greater than maximum depth, reenter";
                                                }
                                                else if (isError("haul_max_depth", e.RowIndex))
                                                {
                                                    ClearError("haul_max_depth", e.RowIndex);

                                                    if (jotDb != null)
                                                    {
                                                        ((JotDbLogHaul)jotDb).Update("haul_max_depth", GetValue("haul_max_depth", e.RowIndex), GetValue("haul_id", e.RowIndex));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            break;
                        default:
                            e.Cancel = false;
                            break;
                    }
                }
                catch (Exception error)
                {
                    if (CmdMessage != null)
                    {
                        CmdMessage(Command.Message, new CmdEventArgs(string.Format("Error: {0}", error.Message)));
                    }
                }
            }
            else
            {
                // Unchanged text, or a cell not in edit mode, keeps any error text the cell
                // already carries.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Completes a set-to-haul assignment on the haul grid. The set id is read from the source
        /// grid's current row and the haul id from the row under the drop point, and both go to
        /// CmdAssignSet. This relies on JotGridLog_MouseMove starting the drag with CurrentRow, so
        /// the source grid's current row is the dragged one.
        /// </summary>
        private void JotGridLog_DragDrop(object sender, DragEventArgs e)
        {
            switch (gridType)
            {
                case GridType.HaulString:
                    // Get the dragged row from the drop data; nothing is done without one.
                    DataGridViewRow draggedRow = (DataGridViewRow)e.Data.GetData(typeof(DataGridViewRow));
                    if (draggedRow != null)
                    {
                        if (draggedRow.Cells[1] != null)
                        {
                            string setID = "";
                            try
                            {
                                // The dragged row's own grid is asked for set_id, not this grid.
                                // Any exception here leaves the id empty, so the drop is ignored.
                                setID = ((JotGrid)draggedRow.Cells[1].DataGridView).GetValue("set_id", ((JotGrid)draggedRow.Cells[1].DataGridView).CurrentRow.Index);
                            }
                            catch
                            {
                                setID = "";
                            }

                            int intSetId = -1;
                            // A set id that is not an integer, including the empty string from a
                            // failed read, ends the drop with no event.
                            if (int.TryParse(setID, out intSetId))
                            {
                                // Convert screen coordinates to client coordinates
                                Point clientPoint = this.PointToClient(new Point(e.X, e.Y));
                                // Determine the row index under the drag point
                                int rowIndex = HitTest(clientPoint.X, clientPoint.Y).RowIndex;

                                // Assign set to haul
                                if (CmdAssignSet != null)
                                {
                                    // The id is sent as its parsed integer turned back into text,
                                    // so a stored 007 arrives as 7.
                                    CmdAssignSet(Command.AssignSet, new CmdEventArgs(new AssignSet(intSetId.ToString(), GetValue("haul_id", rowIndex))));
                                }
                            }
                        }
                    }
                    break;
            }
        }
 
        /// <summary>
        /// Only the haul grid accepts drags, and only when the data holds a DataGridViewRow.
        /// Leaving Effect at None otherwise makes the drop be refused, so JotGridLog_DragDrop does
        /// not run.
        /// </summary>
        private void JotGridLog_DragEnter(object sender, DragEventArgs e)
        {
            switch(gridType)
            {
                case GridType.HaulString:
                    if (e.Data.GetDataPresent(typeof(DataGridViewRow)))
                    {
                        // Allow the drop; via e, tell the DoDragDrop method what drag/drop effects have occurred
                        e.Effect = DragDropEffects.Copy;
                    }
                    break;
            }
        }
 
        /// <summary>
        /// Prepares the text box editor for the cell about to be edited. Casing and password
        /// masking are reset first because the grid reuses one editing control across cells, so
        /// settings from the previous cell would otherwise carry over. The column name then picks a
        /// KeyPress filter. Each filter branch removes all three filters before adding its own, so
        /// repeated edits do not stack handlers.
        /// </summary>
        private void JotGridLog_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Comparing the full type name means combo box and other editors skip all of this
            // setup.
            if (e.Control.GetType().ToString() == "System.Windows.Forms.DataGridViewTextBoxEditingControl")
            {
                ((TextBox)e.Control).CharacterCasing = CharacterCasing.Normal;
                ((TextBox)e.Control).UseSystemPasswordChar = false;

                // Get the DataGridView-specific Name of the cell. DataGridView names all the cells in a row
                // the same as the column name. The way to distinguish one cell in a row from another is by the
                // zero-based column index.
                string strName = GridPrefixRemove(Columns[CurrentCell.ColumnIndex].Name, GRID_LOG);
                switch (strName)
                {
                    // Coordinate and decimal weight columns accept digits, the point and
                    // backspace.
                    case "haul_latitude":
                    case "haul_longitude":
                    case "haul_oct_wgt_kpt":
                    case "haul_oct_wgt_rel":
                    case "haul_set_latitude":
                    case "haul_set_longitude":
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Decimal);
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits);
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Any);
                        ((TextBox)e.Control).KeyPress += new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Decimal);

                        break;
                    // Whole-number columns accept only digits and backspace.
                    case "haul_fin":
                    case "haul_id":
                    case "haul_max_depth":
                    case "haul_min_depth":
                    case "haul_num_traps":
                    case "haul_num_traps_1":
                    case "haul_num_traps_2":
                    case "haul_num_traps_3":
                    case "haul_num_tunnel_1":
                    case "haul_num_tunnel_2":
                    case "haul_num_tunnel_3":
                    case "haul_oct_num_kpt":
                    case "haul_oct_num_rel":
                    case "haul_set_string":
                    case "haul_soak_time":
                    case "haul_string":
                    case "haul_vn":
                    case "haul_wgt_coonstripe":
                    case "haul_wgt_humpback":
                    case "haul_wgt_jum_pr":
                    case "haul_wgt_lg_pr":
                    case "haul_wgt_med_pr":
                    case "haul_wgt_pr":
                    case "haul_wgt_sjm_pr":
                    case "haul_wgt_xl_pr":
                    case "default_fin":
                    case "default_max_depth":
                    case "default_min_depth":
                    case "default_num_traps":
                    case "default_num_traps_1":
                    case "default_num_traps_2":
                    case "default_num_traps_3":
                    case "default_num_tunnel_1":
                    case "default_num_tunnel_2":
                    case "default_num_tunnel_3":
                    case "default_soak_time":
                    case "default_vrn":
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Decimal);
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits);
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Any);
                        ((TextBox)e.Control).KeyPress += new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits);

                        break;
                    // Puts back the real value that CellFormatting hid in Tag, so the user edits
                    // it while the text box masks the characters.
                    case "satellite_sample_authorization":
                        if (CurrentCell.Tag != null)
                        {
                            ((TextBox)e.Control).Text = CurrentCell.Tag.ToString();
                        }
                        ((TextBox)e.Control).UseSystemPasswordChar = true;
                        break;
                    // Columns not listed accept any key.
                    default:
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Decimal);
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits);
                        ((TextBox)e.Control).KeyPress -= new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Any);
                        ((TextBox)e.Control).KeyPress += new KeyPressEventHandler(JotGridLog_EditingControlShowing_KeyPress_Digits_Any);
                        break;
                }
            }
        }

        /// <summary>
        /// Only digits and backspace pass. Setting Handled drops every other key, so a minus sign
        /// or point cannot be typed.
        /// </summary>
        private void JotGridLog_EditingControlShowing_KeyPress_Digits(object sender, KeyPressEventArgs e)
        {
            if (!"0123456789\b".Contains(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The digit filter plus the decimal point. It does not limit how many points are typed;
        /// CellValidating checks that for haul_oct_wgt_kpt and haul_oct_wgt_rel.
        /// </summary>
        private void JotGridLog_EditingControlShowing_KeyPress_Digits_Decimal(object sender, KeyPressEventArgs e)
        {
            if (!"0123456789.\b".Contains(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears Handled so every key reaches the text box.
        /// </summary>
        private void JotGridLog_EditingControlShowing_KeyPress_Digits_Any(object sender, KeyPressEventArgs e)
        {
            e.Handled = false;
        }

        /// <summary>
        /// Starts dragging the current row of the set grid whenever the mouse moves with the left
        /// button held and a cell is current. A haul grid receives it through JotGridLog_DragEnter
        /// and JotGridLog_DragDrop. DoDragDrop does not return until the drag ends.
        /// </summary>
        private void JotGridLog_MouseMove(object sender, MouseEventArgs e)
        {
            switch (gridType)
            {
                case GridType.SetString:
                    if (e.Button == MouseButtons.Left && CurrentCell != null)
                    {
                        DoDragDrop(CurrentRow, DragDropEffects.Copy);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports vertical scrolling of the haul grid with this grid's Name, the scroll arguments
        /// and the current row index, so a subscriber can match another grid to it. Horizontal
        /// scrolling and other grid types report nothing.
        /// </summary>
        private void JotGridLog_Scroll(object sender, ScrollEventArgs e)
        {
            if (gridType == GridType.HaulString && e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (CmdSynchronizeScroll != null)
                {
                    CmdSynchronizeScroll(Command.SynchronizeScroll, new CmdEventArgs(new SynchronizeScroll(this.Name, e, CurrentRow.Index)));
                }
            }
        }
            
        /// <summary>
        /// Reports the row being entered on a haul grid, with this grid's Name.
        /// SetRowEnterEvent(false) stops it.
        /// </summary>
        private void JotGridLog_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (gridType == GridType.HaulString)
            {
                if (CmdSynchronizeRow != null)
                {
                    CmdSynchronizeRow(Command.SynchronizeRow, new CmdEventArgs(new SynchronizeRow(this.Name, e.RowIndex)));
                }
            }
        }

        /// <summary>
        /// Binds a combo column to a table. DisplayMember names the field shown and ValueMember the
        /// field stored as the cell value.
        /// </summary>
        private void SetComboBox(ref DataGridViewComboBoxColumn aComboBox, DataTable aTable, string aDisplayMember, string aValueMember)
        {
            aComboBox.DataSource = aTable;
            aComboBox.DisplayMember = aDisplayMember;
            aComboBox.ValueMember = aValueMember;
        }

        /// <summary>
        /// Replaces the column's items with the given strings in list order. It does not set
        /// DataSource, so it suits columns without one.
        /// </summary>
        private void SetComboBox(ref DataGridViewComboBoxColumn aComboBox, List<string> aValues)
        {
            aComboBox.Items.Clear();

            foreach (string value in aValues)
            {
                aComboBox.Items.Add(value);
            }
        }

        /// <summary>
        /// Same as the List overload, for an array of strings.
        /// </summary>
        private void SetComboBox(ref DataGridViewComboBoxColumn aComboBox, string[] aValues)
        {
            aComboBox.Items.Clear();

            foreach(string value in aValues)
            {
                aComboBox.Items.Add(value);
            }
        }
    }
}
