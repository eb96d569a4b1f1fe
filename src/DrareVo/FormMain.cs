/*
 * Main window of a prawn trap catch logger. The constructor opens the database wrappers, the
 * satellite tracker link, the grid wrappers, a clock timer and two Ctrl hotkeys, and Load then
 * checks the database file and version before binding the grids to their tables and showing
 * records for the selected fishing year. Set and haul strings are recorded through buttons or
 * F5/F8 key releases, which call stringSet or stringHaul after an optional confirmation. Most UI
 * setters come in pairs: a *Callback method that marshals onto the UI thread with Invoke when
 * needed, and a plain method that touches the control. Closing the form releases every connection,
 * turns the switch LED off and lets the computer sleep again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using Microsoft.Win32;
using System.Speech.Synthesis;
using JotEventArgs;

namespace DrareVo
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// One hotkey registration per string type; the constructor binds Ctrl+F8 to switchHaul and
        /// Ctrl+F5 to switchSet, and both report to the same switch_KeyPressed handler.
        /// </summary>
        private JotHotKeySwitch switchSet = new JotHotKeySwitch();
        private JotHotKeySwitch switchHaul = new JotHotKeySwitch();

        private delegate void SetControlCallBackCursorDefault();
        /// <summary>
        /// Puts the normal cursor back from any thread; Invoke blocks the caller until the UI
        /// thread has run FormMain_CursorDefault.
        /// </summary>
        private void FormMain_CursorDefaultCallBack()
        {
            if (InvokeRequired) { Invoke(new SetControlCallBackCursorDefault(FormMain_CursorDefault)); return; }
            FormMain_CursorDefault();
        }

        private void FormMain_CursorDefault()
        {
            Cursor = Cursors.Default;
        }

        private delegate void SetControlCallBackCursorWait();
        /// <summary>
        /// Shows the wait cursor from any thread; callers pair it with
        /// FormMain_CursorDefaultCallBack around slow work such as the backup copy and the
        /// satellite send.
        /// </summary>
        private void FormMain_CursorWaitCallBack()
        {
            if (InvokeRequired) { Invoke(new SetControlCallBackCursorWait(FormMain_CursorWait)); return; }
            FormMain_CursorWait();
        }

        private void FormMain_CursorWait()
        {
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Keys are ignored entirely while a GPS retrieval for a string is in progress, that is
        /// while stringGpsRetrieve is not StringType.None.
        /// </summary>
        private void FormMain_KeyUp(object sender, KeyEventArgs e)
        {
            if (stringGpsRetrieve == StringType.None)
            {
                switch (e.KeyCode)
                {
                    // Releasing Ctrl clears stringGpsConfirm, so if Ctrl is let go before F5 or
                    // F8, that key's release records the string without a prompt and then re-arms
                    // the confirmation; a later plain F5 or F8 asks first.
                    case Keys.ControlKey: { stringGpsConfirm = false; break; }
                    case Keys.F5:
                        {
                            // Clears the status line before the action so a message from an
                            // earlier action does not linger.
                            menuStatus_SetTextCallback("");
                            if (stringGpsConfirm)
                            {
                                if (isConfirm(CONFIRM_SET)) { stringSet(); }
                            }
                            else 
                            {   stringSet(); 
                                stringGpsConfirm = true; 
                            }
                            break;
                        }
                    case Keys.F8:
                        {
                            // Same flow as F5, but for hauling: CONFIRM_HAUL prompt and
                            // stringHaul.
                            menuStatus_SetTextCallback("");
                            if (stringGpsConfirm)
                            {
                                if (isConfirm(CONFIRM_HAUL)) { stringHaul(); }
                            }
                            else
                            {
                                stringHaul();
                                stringGpsConfirm = true;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Every database wrapper opened in the constructor is closed here, after which the
        /// hardware and power state set up at start are undone.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            jotDbLog.ConnectionClose();
            jotDbLogDefault.ConnectionClose();
            jotDbLogHaul.ConnectionClose();
            jotDbLogSet.ConnectionClose();
            jotDbMgntArea.ConnectionClose();
            jotDbNotice.ConnectionClose();
            jotDbVersion.ConnectionClose();
            jotDbTableTrap.ConnectionClose();
            // The switch LED is lit only while the form is active, so it is turned off on exit.
            setHaulSwitch.SetLedOff();
            // Undoes JotSleep.Prevent from the constructor so the computer can sleep again after
            // the program ends.
            JotSleep.Allow();
            if (iTrac != null) { iTrac.Close(); }
            // Pairs with the "Start version" entry the constructor writes to the dump log.
            jotDump.Write(string.Format("End version: {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The splash stays up for the whole load and is closed before the using block disposes
            // it.
            using (JotFormSplash splash = new JotFormSplash())
            {
                splash.Show();
                splash.labelProgram.Text = "Prawn Trap";
                // Refresh paints the label immediately, because the UI thread is busy in Load and
                // would not repaint until it returns.
                splash.labelProgram.Refresh();
                splash.labelMessage.Text = "Please wait, loading...";
                splash.labelMessage.Refresh();

                tabControlLog.TabPages.RemoveAt(3); // remove report tab
                /* ready for work */
                menuStatus_SetTextCallback("");
                // Grids are set up only when the database file exists and its version matches;
                // otherwise FormMain_Disable hides the menu and tabs and puts the error into the
                // title bar.
                if (jotDbLog.isExists())
                {
                    if (jotDbVersion.IsCorrectVersion())
                    {
                        tabPageHelp_Load();
                        // An empty defaults table is seeded so the later lookups of
                        // default_time_zone and the lat/long format have rows to read.
                        if (jotDbLogDefault.Get().Rows.Count == 0) { jotDbLogDefault.Create(); } // create defaults if first time
                        // Fills the fishing year combo before the grids are shown, because the
                        // year chosen there decides which set and haul records are displayed.
                        menuComboBoxFishingYear_UpdateCallBack();

                        /* load grids */
                        gridDefault.SetGrid(grid_08).SetGrid(grid_09).SetGrid(grid_10)
                            .SetGridType(JotGridLog.GridType.Default)
                            .SetEvents()
                            .SetHideSelection()
                            .SetAutoGenerateColumns(false)
                            .SetDataPropertyName()
                            .SetDb(jotDbLogDefault)
                            .SetCombox();
                        // One wrapper can drive several DataGridViews: here six haul grids share
                        // the haul table and the same events, column setup and combo boxes.
                        gridHaulString.SetGrid(grid_02).SetGrid(grid_03).SetGrid(grid_04).SetGrid(grid_05).SetGrid(grid_06).SetGrid(grid_07)
                            .SetGridType(JotGridLog.GridType.HaulString)
                            .SetEvents()
                            .SetHideSelection()
                            .SetAutoGenerateColumns(false)
                            .SetDataPropertyName()
                            .SetDb(jotDbLogHaul)
                            .SetCombox();
                        // The trap table grid gets no SetCombox step, unlike the default and haul
                        // grids.
                        gridTableTrap.SetGrid(grid_13)
                            .SetGridType(JotGridLog.GridType.TableTrap)
                            .SetEvents()
                            .SetHideSelection()
                            .SetAutoGenerateColumns(false)
                            .SetDataPropertyName()
                            .SetDb(jotDbTableTrap);
                        gridSetString.SetGrid(grid_01)
                            .SetGridType(JotGridLog.GridType.SetString)
                            .SetEvents()
                            .SetHideSelection()
                            .SetAutoGenerateColumns(false)
                            .SetDataPropertyName()
                            .SetDb(jotDbLogSet);
                        // Satellite grids get no database or data property names; they are only
                        // configured for events and display here.
                        gridSatellite.SetGrid(grid_11).SetGrid(grid_12)
                            .SetGrid(grid_14).SetGrid(grid_15)
                            .SetGridType(JotGridLog.GridType.Satellite)
                            .SetEvents()
                            .SetHideSelection()
                            .SetAutoGenerateColumns(false);

                        // Time zone and lat/long format are applied before DisplayForYear so that
                        // the first display already shows times and positions in those settings.
                        string timeZoneId = jotDbLogDefault.Get("default_time_zone");
                        gridHaulString.SetTimeZoneId(timeZoneId);
                        gridSetString.SetTimeZoneId(timeZoneId);

                        string latLongFormat = jotDbLogDefault.GetLatLongFormat();
                        gridHaulString.SetLatLongFormat(latLongFormat);
                        gridSetString.SetLatLongFormat(latLongFormat);

                        gridDefault.Display();
                        gridTableTrap.Display();
                        // With nothing selected, for example when no strings exist yet and the
                        // combo is empty, the NO_FISHING_YEAR value is passed instead of an item.
                        string year = menuComboBoxFishingYear.ComboBox.SelectedIndex > -1 ? menuComboBoxFishingYear.ComboBox.Items[menuComboBoxFishingYear.ComboBox.SelectedIndex].ToString() : NO_FISHING_YEAR;
                        gridSetString.DisplayForYear(year);
                        gridHaulString.DisplayForYear(year);
                    }
                    else { FormMain_Disable(string.Format("{0} - {1}", Text, ERROR_DB_VERSION)); }
                }
                else { FormMain_Disable(string.Format("{0} - {1}", Text, ERROR_DB_NOT_FILE)); }
                splash.Close();
            }
        }

        /// <summary>
        /// Switch LED follows the form's focus: off when another window is activated.
        /// </summary>
        private void FormMain_Deactivate(object sender, EventArgs e)
        {
            setHaulSwitch.SetLedOff();
        }

        private void FormMain_Activated(object sender, EventArgs e)
        {
            // Relit only while the log tabs are visible, so a form disabled by a database error
            // keeps the LED dark.
            if (tabControlLog.Visible) { setHaulSwitch.SetLedOn(); }
        }

        /// <summary>
        /// Leaves only the title bar with the error text; the menu and tabs are hidden and the LED
        /// is turned off.
        /// </summary>
        private void FormMain_Disable(string aText)
        {
            Text = aText;
            tableLayoutPanelMenu.Visible = false;
            tabControlLog.Visible = false;
            setHaulSwitch.SetLedOff();
        }

        /// <summary>
        /// Clicking the button always asks for confirmation, unlike the F8 path, which can skip it.
        /// </summary>
        private void buttonHaulString_Click(object sender, EventArgs e)
        {
            if (isConfirm(CONFIRM_HAUL)) { stringHaul(); }
        }

        private delegate void SetControlCallbackButtonEnable(bool aValue);
        /// <summary>
        /// Enables or disables the haul button from any thread; Invoke waits for the UI thread to
        /// apply the value.
        /// </summary>
        private void buttonHaulString_EnableCallback(bool aValue)
        {
            if (buttonSetString.InvokeRequired) { this.Invoke(new SetControlCallbackButtonEnable(buttonHaulString_Enable), new object[] { aValue }); return; }
            buttonHaulString_Enable(aValue);
        }

        private void buttonHaulString_Enable(bool aValue)
        {
            buttonHaulString.Enabled = aValue;
        }

        private delegate void SetControlCallbackText(string aText);
        /// <summary>
        /// Changes the haul button caption from any thread, blocking until the UI thread has set
        /// it.
        /// </summary>
        private void buttonHaulString_SetTextCallback(string aText)
        {
            if (buttonSetString.InvokeRequired) { this.Invoke(new SetControlCallbackText(buttonHaulString_SetText), new object[] { aText }); return; }
            buttonHaulString_SetText(aText);
        }

        private void buttonHaulString_SetText(string aText)
        {
            buttonHaulString.Text = aText;
        }

        private void buttonSetString_Click(object sender, EventArgs e)
        {
            // Same confirmation rule as the haul button: the click always prompts before
            // stringSet.
            if (isConfirm(CONFIRM_SET)) { stringSet(); }
        }

        private void buttonSetString_EnableCallback(bool aValue)
        {
            if (buttonSetString.InvokeRequired) { this.Invoke(new SetControlCallbackButtonEnable(buttonSetString_Enable), new object[] { aValue }); return; }
            buttonSetString_Enable(aValue);
        }

        private void buttonSetString_Enable(bool aValue)
        {
            buttonSetString.Enabled = aValue;
        }

        private void buttonSetString_SetTextCallback(string aText)
        {
            if (buttonSetString.InvokeRequired) { this.Invoke(new SetControlCallbackText(buttonSetString_SetText), new object[] { aText }); return; }
            buttonSetString_SetText(aText);
        }

        private void buttonSetString_SetText(string aText)
        {
            buttonSetString.Text = aText;
        }

        /// <summary>
        /// The timer raises Elapsed on a thread pool thread; BeginInvoke re-posts this same handler
        /// to the UI thread without waiting, and on that second pass InvokeRequired is false so the
        /// label is set.
        /// </summary>
        private void menuClock_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (InvokeRequired) { this.BeginInvoke(new System.Timers.ElapsedEventHandler(menuClock_Elapsed), new object[] { sender, e }); return; }
            // Shows abbreviated month, day, four-digit year and 12-hour time with AM/PM, to the
            // minute.
            menuClock.Text = DateTime.Now.ToString("MMM-dd-yyyy hh:mm tt");
        }

        private void menuComboBoxFishingYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Redraws the set and haul grids for the newly chosen year and stores it as
            // default_fishing_year so it is the stored default next time.
            tabPageCatch_DisplayCallBack();
            jotDbLogDefault.Update("default_fishing_year", menuComboBoxFishingYear.ComboBox.Items[menuComboBoxFishingYear.ComboBox.SelectedIndex].ToString());
            // Runs once per session: it selects every haul tab in turn from the end down to index
            // 0, then switches the log tabs to 1 and back to 0, and sets the flag so later year
            // changes skip this walk.
            if (!tabControlHaulInitializeDisplay)
            {
                for (int i = tabControlHaul.TabPages.Count; i > -1; i--)
                {
                    tabControlHaul.SelectedIndex = i;
                }
                tabControlLog.SelectedIndex = 1;
                tabControlLog.SelectedIndex = 0;
                tabControlHaulInitializeDisplay = true;
            }
        }

        private delegate void SetControlCallbackStripComboBoxFishingYearAssign(string aFishingYear);
        /// <summary>
        /// Rebuilds the year list from any thread and selects aFishingYear in it; Invoke blocks
        /// until done.
        /// </summary>
        private void menuComboBoxFishingAssignYear_UpdateCallBack(string aFishingYear)
        {
            if (toolStrip.InvokeRequired) { this.Invoke(new SetControlCallbackStripComboBoxFishingYearAssign(menuComboBoxFishingAssignYear_Update), new object[] { aFishingYear }); return; }
            menuComboBoxFishingAssignYear_Update(aFishingYear);
        }

        private void menuComboBoxFishingAssignYear_Update(string aFishingYear)
        {
            // Years are gathered from the set and haul tables, which are passed by ref.
            List<string> fishingYear = jotDbLogDefault.GetFishingYears(ref jotDbLogSet, ref jotDbLogHaul);
            menuComboBoxFishingYear.ComboBox.Items.Clear();
            foreach (string year in fishingYear)
            {
                menuComboBoxFishingYear.ComboBox.Items.Add(year);
            }

            // update menu to reflect change.
            if (aFishingYear != jotDbLogDefault.Get("default_fishing_year"))
            {
                jotDbLogDefault.Update("default_fishing_year", aFishingYear);
            }
            // If aFishingYear is not among the rebuilt items, the loop finds no match and the
            // selection is left as the cleared list leaves it.
            if (menuComboBoxFishingYear.ComboBox.Items.Count > 0)
            {
                for (int i = 0; i < menuComboBoxFishingYear.ComboBox.Items.Count; i++)
                {
                    if (aFishingYear == menuComboBoxFishingYear.ComboBox.Items[i].ToString())
                    {
                        menuComboBoxFishingYear.ComboBox.SelectedIndex = i;
                        break;
                    }
                }
                menuFishingYear.Visible = menuComboBoxFishingYear.Visible = true;
            }
            else
            {
                // With no years at all the year controls are hidden and the grids are redrawn,
                // which then use NO_FISHING_YEAR.
                menuFishingYear.Visible = menuComboBoxFishingYear.Visible = false;
                tabPageCatch_DisplayCallBack();
            }
        }

        private delegate void SetControlCallbackStripComboBoxFishingYear();
        /// <summary>
        /// Rebuilds the year list from any thread and selects the year chosen by the defaults
        /// table.
        /// </summary>
        private void menuComboBoxFishingYear_UpdateCallBack()
        {
            if (toolStrip.InvokeRequired) { this.Invoke(new SetControlCallbackStripComboBoxFishingYear(menuComboBoxFishingYear_Update)); return; }
            menuComboBoxFishingYear_Update();
        }

        private void menuComboBoxFishingYear_Update()
        {
            List<string> fishingYear = jotDbLogDefault.GetFishingYears(ref jotDbLogSet, ref jotDbLogHaul);
            menuComboBoxFishingYear.ComboBox.Items.Clear();
            foreach (string year in fishingYear)
            {
                menuComboBoxFishingYear.ComboBox.Items.Add(year);
            }

            // GetFishingYear is given the fresh list and returns which year to select, so the
            // selection always comes from the years actually present.
            string currentYear = jotDbLogDefault.GetFishingYear(fishingYear);
            if (menuComboBoxFishingYear.ComboBox.Items.Count > 0)
            {
                for (int i = 0; i < menuComboBoxFishingYear.ComboBox.Items.Count; i++)
                {
                    if (currentYear == menuComboBoxFishingYear.ComboBox.Items[i].ToString()) { menuComboBoxFishingYear.ComboBox.SelectedIndex = i; break; }
                }
                menuFishingYear.Visible = menuComboBoxFishingYear.Visible = true;
            }
            else
            {
                menuFishingYear.Visible = menuComboBoxFishingYear.Visible = false;
                tabPageCatch_DisplayCallBack();
            }
        }

        private void menuFile_ButtonClick(object sender, EventArgs e)
        {
            // Clicking the main part of the split button opens the same drop-down as its arrow.
            menuFile.ShowDropDown();
        }

        private void menuFileAddString_Click(object sender, EventArgs e)
        {
            using (JotFormAddString formAddString = new JotFormAddString())
            {
                // The dialog gets the defaults, haul and set tables; after it closes the year list
                // is rebuilt, since a new string can add a fishing year.
                formAddString.SetJotDbLogDefault(jotDbLogDefault).SetJotDbLogHaul(jotDbLogHaul).SetJotDbLogSet(jotDbLogSet).ShowDialog();
                menuComboBoxFishingYear_UpdateCallBack();

                // perform satellite send of the string information if string selected
                if (formAddString.StringType != StringType.None)
                {
                    FormMain_CursorWaitCallBack();

                    // Comma-separated payload: manual haul or manual set waypoint code, UTC time
                    // to the second, latitude, longitude, then the invalid speed and heading
                    // markers, since a hand-entered string has no speed or heading.
                    string gpsString = string.Format("{0},{1:MMM-dd-yyyy hh:mm:ss tt},{2},{3},{4},{5}",
                        formAddString.StringType == StringType.Haul ? JotItrac.WAYPOINT_HAUL_MANUAL : JotItrac.WAYPOINT_SET_MANUAL,
                        formAddString.UtcDate,
                        formAddString.Latitude,
                        formAddString.Longitude,
                        JotItrac.WAYPOINT_SPEED_INVALID,
                        JotItrac.WAYPOINT_HEADING_INVALID
                        );
                    // The status line shows the string's time in the configured time zone,
                    // converted from its UTC date, while the payload keeps UTC.
                    menuStatus_SetTextCallback(string.Format(MSG_SATELLITE_MANUAL_STRING_SEND,
                        formAddString.StringType == StringType.Haul ? "Haul" : "Set",
                        formAddString.StringNumber,
                        jotDbLogDefault.GetTimeZoneDate(formAddString.UtcDate).ToString(DATE_FORMAT)
                        ));
                    iTrac.Send(new List<string> { "gps@tracker.example" },
                        new List<string> { },
                        JotItrac.EMAIL_SET_HAUL,
                        gpsString
                        );
                    // Cursor is restored after the send call returns; it stays waiting for as long
                    // as Send takes.
                    FormMain_CursorDefaultCallBack();
                }
            }
        }

        private void menuFileAbout_Click(object sender, EventArgs e)
        {
            using (JotFormAboutBox aboutBox = new JotFormAboutBox())
            {
                aboutBox.ShowDialog();
            }
        }

        private void menuFileBackup_Click(object sender, EventArgs e)
        {
            menuStatus_SetTextCallback("");
            // Backs up the file the log database uses; a missing file only produces a status
            // message.
            string backFileName = jotDbLog.GetDbfile();
            if (File.Exists(backFileName))
            {
                using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                {
                    folderBrowserDialog.Description = MSG_BACKUP_TITLE;
                    // A JotTimerCloseForm is created for the window titled "Browse For Folder" and
                    // is stopped on both dialog outcomes before it is closed.
                    using (JotTimerCloseForm timerClose = new JotTimerCloseForm("Browse For Folder"))
                    {
                        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                        {
                            timerClose.Stop();
                            FormMain_CursorWaitCallBack();
                            try
                            {
                                menuStatus_SetTextCallback(MSG_BACKUP_DB_COPYING);
                                // The copy keeps the database's file name in the chosen folder and
                                // overwrites an earlier backup there.
                                File.Copy(backFileName, Path.Combine(folderBrowserDialog.SelectedPath, JotDbLog.DB_LOG_FILE), true);
                                menuStatus_SetTextCallback(MSG_BACKUP_DONE);
                            }
                            catch (Exception ex)
                            {
                                // Copy failures are shown in the status line with the exception
                                // text and are not rethrown; the finally block still restores the
                                // cursor.
                                menuStatus_SetTextCallback(string.Format("{0} - {1}", MSG_BACKUP_FAILED, ex.Message));
                            }
                            finally
                            {
                                FormMain_CursorDefaultCallBack();
                            }
                        }
                        else 
                        {
                            timerClose.Stop();                            
                        }
                        timerClose.Close();
                    }
                }
            }
            else { menuStatus_SetTextCallback(MSG_BACKUP_DB_MISSING); }
        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuFileExport_Click(object sender, EventArgs e)
        {
            using (JotFormExport formExport = new JotFormExport())
            {
                formExport.ShowDialog();
            }
        }

        private void menuFileSpeech_Click(object sender, EventArgs e)
        {
            // Speech can be toggled only when the synthesizer was created; the menu caption itself
            // holds the on/off state that menuStatus_SetText checks.
            if (speechSynthesizer != null)
            {
                switch (menuFileSpeech.Text)
                {
                    // Turning speech on tags the title with "(Speech)", and turning it off removes
                    // that tag with Replace.
                    case "Speech Turn On": { title_SetTextCallBack(string.Format("{0} {1}", Text, "(Speech)")); menuFileSpeech_SetTextCallBack("Speech Turn Off"); break; }
                    case "Speech Turn Off": { title_SetTextCallBack(Text.Replace("(Speech)", "")); menuFileSpeech_SetTextCallBack("Speech Turn On"); break; }
                }
            }
        }

        /// <summary>
        /// Sets the speech menu caption from any thread, waiting for the UI thread to apply it.
        /// </summary>
        private void menuFileSpeech_SetTextCallBack(string aMessage)
        {
            if (InvokeRequired) { this.Invoke(new SetControlCallbackText(menuFileSpeech_SetText), new object[] { aMessage }); return; }
            menuFileSpeech_SetText(aMessage);
        }

        private void menuFileSpeech_SetText(string aMessage)
        {
            menuFileSpeech.Text = aMessage;
        }

        private void menuFileTest_Click(object sender, EventArgs e)
        {
            using (JotFormTest formTest = new JotFormTest())
            {
                formTest.ShowDialog();
                // A test runs only if the dialog reports one and the tracker object exists.
                if (formTest.IsTest) 
                {
                    if (iTrac != null) 
                    { 
                        // The handler is removed before it is added so repeated tests never
                        // subscribe twice; the firmware reply then triggers iTrac_SendTestMessage.
                        iTrac.ParameterFirmwareReceived -= iTrac_SendTestMessage;
                        iTrac.ParameterFirmwareReceived += iTrac_SendTestMessage;
                        iTrac.RequestParameterFirmware();
                    }
                }
            }
        }

        /// <summary>
        /// Every status update, including clears with "", goes through here so it can be raised
        /// from any thread.
        /// </summary>
        private void menuStatus_SetTextCallback(string aMessage)
        {
            if (toolStrip.InvokeRequired) { this.Invoke(new SetControlCallbackText(menuStatus_SetText), new object[] { aMessage }); return; }
            menuStatus_SetText(aMessage);
        }

        private void menuStatus_SetText(string aMessage)
        {
            menuStatus.Text = aMessage;
            if (speechSynthesizer != null)
            {
                // Speak is synchronous, so while speech is on the UI thread waits until each
                // status message has been spoken; empty clears are passed to Speak as well.
                if (menuFileSpeech.Text == "Speech Turn Off") { speechSynthesizer.Speak(aMessage); }
            }
        }

        private void menuReportComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each report choice reruns the report viewer.
            reportViewer_Run();
        }

        /// <summary>
        /// Selecting fires before the tab changes, so SelectedIndex still names the tab being left;
        /// the columns of that tab's grids are resized.
        /// </summary>
        private void tabControlLog_Selecting(object sender, TabControlCancelEventArgs e)
        {
            menuStatus_SetTextCallback("");
            switch (tabControlLog.SelectedIndex)
            {
                case 0: { gridSetString.ResizeColumns(); gridHaulString.ResizeColumns(); break; }
                case 1: { gridDefault.ResizeColumns(); break; }
                case 3: { gridSatellite.ResizeColumns(); break; }
            }
        }

        private void tabControlHaul_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves focus to the first control on the newly selected haul tab, so each page needs
            // at least one control.
            tabControlHaul.TabPages[tabControlHaul.SelectedIndex].Controls[0].Focus();
        }

        private delegate void SetControlCallbackTabPageCatch();
        /// <summary>
        /// Redraws the catch grids from any thread, blocking until the UI thread has finished.
        /// </summary>
        private void tabPageCatch_DisplayCallBack()
        {
            if (tabPageCatch.InvokeRequired) { this.Invoke(new SetControlCallbackTabPageCatch(tabPageCatch_Display)); return; }
            tabPageCatch_Display();
        }

        /// <summary>
        /// Time zone, lat/long format and year are read fresh on each call, so changes made in the
        /// defaults grid show on the next redraw.
        /// </summary>
        private void tabPageCatch_Display()
        {
            FormMain_CursorWaitCallBack();
            string year = menuComboBoxFishingYear.ComboBox.SelectedIndex > -1 ? menuComboBoxFishingYear.ComboBox.Items[menuComboBoxFishingYear.ComboBox.SelectedIndex].ToString() : NO_FISHING_YEAR;
            string timeZoneId = jotDbLogDefault.Get("default_time_zone");
            string latLongFormat = jotDbLogDefault.GetLatLongFormat();
            // Each setter returns the wrapper, so the settings are applied before DisplayForYear
            // in the same chain.
            gridHaulString.SetTimeZoneId(timeZoneId).SetLatLongFormat(latLongFormat).DisplayForYear(year);
            gridSetString.SetTimeZoneId(timeZoneId).SetLatLongFormat(latLongFormat).DisplayForYear(year);
            FormMain_CursorDefaultCallBack();
        }

        /// <summary>
        /// A time zone change in the defaults grid redraws the set and haul grids so their times
        /// use the new zone.
        /// </summary>
        private void tabPageDefault_CmdTimeZone(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            tabPageCatch_DisplayCallBack();
        }

        /// <summary>
        /// A lat/long format change in the defaults grid redraws the set and haul grids in the new
        /// format.
        /// </summary>
        private void tabPageDfault_CmdLatLongFormat(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            tabPageCatch_DisplayCallBack();
        }

        public FormMain()
        {
            InitializeComponent();
            // Starts with no GPS retrieval pending, so keys are accepted, and with keyboard
            // confirmation armed.
            stringGpsRetrieve = StringType.None;
            stringGpsConfirm = true;
            tabControlHaulInitializeDisplay = false;
            // Appends the assembly version to the title set by the designer.
            title_SetTextCallBack(string.Format("{0} - {1}", Text, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));

            /* keep computer from sleeping */
            JotSleep.Prevent();
            // One-second ticks keep the minute display current; the label is also filled right
            // away so it is not blank before the first tick.
            clock = new System.Timers.Timer(1000);
            clock.Elapsed += new System.Timers.ElapsedEventHandler(menuClock_Elapsed);
            clock.Enabled = true;
            menuClock.Text = DateTime.Now.ToString("MMM-dd-yyyy hh:mm tt");

            // Only the main log wrapper is given the file name; all the table wrappers report
            // errors to the same jotDb_Error handler.
            jotDbLog = new JotDbLog(JotDbLog.DB_LOG_FILE);
            jotDbLog.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbLogDefault = new JotDbLogDefault();
            jotDbLogDefault.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbLogHaul = new JotDbLogHaul();
            jotDbLogHaul.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbLogSet = new JotDbLogSet();
            jotDbLogSet.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbMgntArea = new JotDbMgntArea();
            jotDbMgntArea.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbNotice = new JotDbNotice();
            jotDbNotice.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbVersion = new JotDbVersion();
            jotDbVersion.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            jotDbTableTrap = new JotDbTableTrap();
            jotDbTableTrap.Error += new JotDb.ErrorEventHandler(jotDb_Error);
            // Tracker errors and incoming messages are wired before any menu or grid command can
            // use it.
            iTrac = new JotItrac();
            iTrac.Error += new JotItrac.ErrorEventHandler(iTrac_Error);
            iTrac.MessageReceived += new JotItrac.MessageReceivedEventHandler(iTrac_MessageReceived);
            // Grid wrappers are created and their commands wired here, but Load binds them to the
            // actual grids and tables.
            gridDefault = new JotGridLogs();
            gridDefault.CmdMessage += new JotGridLogs.CmdMessageEventHandler(gridLog_CmdMessage);
            gridDefault.CmdTimeZone += new JotGridLogs.CmdTimeZoneEventHandler(tabPageDefault_CmdTimeZone);
            gridDefault.CmdLatLongFormat += new JotGridLogs.CmdLatLongFormatHandler(tabPageDfault_CmdLatLongFormat);
            gridHaulString = new JotGridLogs();
            gridHaulString.CmdAssignSet += new JotGridLogs.CmdAssignSetEventHandler(gridHaul_CmdAssignSet);
            gridHaulString.CmdClearSet += new JotGridLogs.CmdClearSetEventHandler(gridHaul_CmdClearSet);
            gridHaulString.CmdMessage += new JotGridLogs.CmdMessageEventHandler(gridLog_CmdMessage);
            gridHaulString.CmdDelete += new JotGridLogs.CmdDeleteEventHandler(gridHaul_CmdDelete);
            gridSetString = new JotGridLogs();
            gridSetString.CmdMessage += new JotGridLogs.CmdMessageEventHandler(gridLog_CmdMessage);
            gridSetString.CmdDelete += new JotGridLogs.CmdDeleteEventHandler(gridSet_CmdDelete);
            gridTableTrap = new JotGridLogs();
            gridTableTrap.CmdMessage += new JotGridLogs.CmdMessageEventHandler(gridLog_CmdMessage);
            gridSatellite = new JotGridLogs();
            gridSatellite.CmdConnect += new JotGridLogs.CmdConnectEventHandler(tabPageSatellite_ButtonConnectClick);
            gridSatellite.CmdMessage += new JotGridLogs.CmdMessageEventHandler(gridLog_CmdMessage);
            gridSatellite.CmdGps += new JotGridLogs.CmdGpsEventHandler(tabPageSatellite_ButtonGpsClick);
            gridSatellite.CmdSample += new JotGridLogs.CmdSampleEventHandler(tabPageSatellite_ButtonSendSampleClick);
            gridSatellite.CmdVersion += new JotGridLogs.CmdVersonEventHandler(tabPageSatellite_ButtonFirmwareVersionClick);
            // Drives the set/haul switch LED that the activation, deactivation, disable and
            // closing handlers turn on and off.
            setHaulSwitch = new JotDelcom();
            jotDump = new JotDump();
            jotDump.DumpClass = JotDump.DumpClassType.Main;
            jotDump.Write(string.Format("Start version: {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            // Both hotkeys share switch_KeyPressed, which receives the pressed-key details in
            // JotHotKeySwitchPressedEventArgs.
            switchHaul.KeyPressed += new EventHandler<JotHotKeySwitchPressedEventArgs>(switch_KeyPressed);
            switchSet.KeyPressed += new EventHandler<JotHotKeySwitchPressedEventArgs>(switch_KeyPressed);
            switchHaul.RegisterHotKey(JotHotKeySwitch.ModifierKeys.Control, Keys.F8);
            switchSet.RegisterHotKey(JotHotKeySwitch.ModifierKeys.Control, Keys.F5);
            jotGeofence = new JotGeofence();
            // Shows the closure disclaimer text followed by the list of glass sponge reef closure
            // areas from JotGeofence.
            labelGlassSpongeReefFishingClosureDisclaimer.Text = string.Format("\nDisclaimer: The Pacific Region Glass Sponge Reef Fishing Closures (listed below) are provided in good faith for the interest and convenience of the fisher. Example Marine Services Ltd. makes no representation as to, and does not warrant, the accuracy or completeness of any electronic data; you should confirm all information before making any decisions based on it.\n{0}", jotGeofence.List());
            
            /* speech available? */
            menuFileSpeech.Text = "Speech Turn On";
            // Creating the synthesizer can fail where speech is unavailable; null then disables
            // the speech toggle and spoken status messages.
            try   { speechSynthesizer = new SpeechSynthesizer(); }
            catch { speechSynthesizer = null; }
        }
    }
}
