/*
 * Groups several log grids so that one call configures, fills or reads all of them, and keeps
 * their scrolling and current rows in step. Grids are registered with SetGrid, and the configuring
 * methods return the group so calls can be chained. SetEvents routes every grid's command events
 * into the private Command method. Command republishes most commands through the group's own
 * events and handles row and scroll synchronization itself by moving every grid except the one
 * that raised the command.
 */
using System;
using System.Collections.Generic;
using JotEventArgs;

namespace DrareVo
{
    class JotGridLogs
    {
        /// <summary>
        /// Grids in the order they were registered. The loops iterate as JotGridLog, so every grid
        /// passed to SetGrid must be a JotGridLog or the foreach cast throws.
        /// </summary>
        List<JotGrid> jotGrids;

        public JotGridLogs()
        {
            jotGrids = new List<JotGrid>();
        }

        /// <summary>
        /// Appends one new row to each grid.
        /// </summary>
        public void Add()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.Rows.Add();
            }
        }

        /// <summary>
        /// Each grid's data source is cleared before it reloads, so every grid rebinds from
        /// scratch.
        /// </summary>
        public void Display()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.DataSource = null;
                jotGrid.Display();
            }
        }

        public JotGridLogs DisplayForYear(string aFishingYear)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.DataSource = null;
                jotGrid.DisplayYear(aFishingYear);
            }
            return this;
        }

        public string GetValue(string aField)
        {
            return GetValue(aField, 0);
        }

        /// <summary>
        /// Asks each grid in registration order and returns the first non-empty value. With no
        /// grids, or when every grid returns empty, the result is an empty string.
        /// </summary>
        public string GetValue(string aField, int aRowIndex)
        {
            string value = "";

            foreach (JotGridLog jotGrid in jotGrids)
            {
                value = jotGrid.GetValue(aField, aRowIndex);
                if (value.Length > 0)
                {
                    break;
                }
            }
            return value;
        }

        public JotGridLogs ResizeColumns()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.ResizeColumns();
            }
            return this;
        }

        public JotGridLogs SetAutoGenerateColumns(bool isAutoGenerateColumns)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.AutoGenerateColumns = isAutoGenerateColumns;
            }
            return this;
        }

        public JotGridLogs SetCombox()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.SetComboBox();
            }
            return this;
        }

        public JotGridLogs SetDataPropertyName()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.SetDataPropertyName();
            }
            return this;
        }

        public JotGridLogs SetDb(JotDb aJotDb)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.SetDb(aJotDb);
            }
            return this;
        }

        public JotGridLogs SetGridType(JotGridLog.GridType aGridType)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.SetGridType(aGridType);
            }
            return this;
        }

        /// <summary>
        /// Subscribes Command to every command event of each grid and then runs the grid's own
        /// Events_Load. Calling this more than once adds the handlers again, so each command would
        /// be forwarded once per call.
        /// </summary>
        public JotGridLogs SetEvents()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.CmdAssignSet += new JotGridLog.CmdAssignSetEventHanlder(Command);
                jotGrid.CmdClearSet += new JotGridLog.CmdClearSetEventHandler(Command);
                jotGrid.CmdConnect += new JotGridLog.CmdConnectEventHandler(Command);
                jotGrid.CmdComPort += new JotGridLog.CmdComPortEventHandler(Command);
                jotGrid.CmdDelete += new JotGridLog.CmdDeleteEventHandler(Command);
                jotGrid.CmdMessage += new JotGridLog.CmdMessageEventHandler(Command);
                jotGrid.CmdGps += new JotGridLog.CmdGpsEventHandler(Command);
                jotGrid.CmdLatLongFormat += new JotGridLog.CmdLatLongFormatHandler(Command);
                jotGrid.CmdSample += new JotGridLog.CmdSampleEventHandler(Command);
                jotGrid.CmdSynchronizeScroll += new JotGridLog.CmdSynchronizeScrollEventHandler(Command);
                jotGrid.CmdSynchronizeRow += new JotGridLog.CmdSynchronizeRowEventHandler(Command);
                jotGrid.CmdTimeZone += new JotGridLog.CmdTimeZoneHandler(Command);
                jotGrid.CmdVersion += new JotGridLog.CmdVersionHandler(Command);
                jotGrid.Events_Load();
            }
            return this;
        }

        /// <summary>
        /// Registers a grid with the group; it is not configured here, so the setters and SetEvents
        /// called afterwards are what prepare it.
        /// </summary>
        public JotGridLogs SetGrid(JotGrid aJotGrid)
        {
            jotGrids.Add(aJotGrid);
            return this;
        }

        public JotGridLogs SetHideSelection()
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.SetHideSelection();
            }
            return this;
        }

        public JotGridLogs SetLatLongFormat(string aLatLongFormat)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.LatLongFormat = aLatLongFormat;
            }
            return this;
        }

        public JotGridLogs SetTimeZoneId(string aTimeZoneId)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.TimeZoneId = aTimeZoneId;
            }
            return this;
        }

        /// <summary>
        /// Writes the value into row 0 of every grid.
        /// </summary>
        public void SetValue(string aField, string aValue)
        {
            foreach (JotGridLog jotGrid in jotGrids)
            {
                jotGrid.SetValue(aField, aValue, 0);
            }
        }

        /// <summary>
        /// Forwards each command to the matching event of this group, and only when it has
        /// subscribers; the two synchronize commands have no event here and are handled in place.
        /// </summary>
        private void Command(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs)
        {
            switch (aCmd)
            {
                case JotGridLog.Command.AssignSet:
                    if (CmdAssignSet != null)
                    {
                        CmdAssignSet(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.ClearSet:
                    if (CmdClearSet != null)
                    {
                        CmdClearSet(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.Connect:
                    if (CmdConnect != null)
                    {
                        CmdConnect(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.ComPort:
                    if (CmdComPort != null)
                    {
                        CmdComPort(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.Delete:
                    if (CmdDelete != null)
                    {
                        CmdDelete(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.Message:
                    if (CmdMessage != null)
                    {
                        CmdMessage(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.GPS:
                    if (CmdGps != null)
                    {
                        CmdGps(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.LatLongFormat:
                    if (CmdLatLongFormat != null)
                    {
                        CmdLatLongFormat(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.Sample:
                    if (CmdSample != null)
                    {
                        CmdSample(aCmd, aCmdEventArgs);
                    }
                    break;
                // Moves every grid except the source, matched by Name, to the same row. Row-enter
                // handling is switched off while a grid's current cell changes and is switched
                // back on afterwards, including for the source grid.
                case JotGridLog.Command.SynchronizeRow:
                    foreach (JotGridLog jotGrid in jotGrids)
                    {
                        jotGrid.SetRowEnterEvent(false);
                        if (jotGrid.Name != aCmdEventArgs.synchronizeRow.gridName)
                        {
                            try
                            {
                                if (jotGrid.CurrentCell != null)
                                {
                                    // The index must lie in the range 0 to Rows.Count minus 1. For
                                    // example, with 10 rows, index 10 is skipped and that grid
                                    // stays where it was.
                                    if (aCmdEventArgs.synchronizeRow.rowIndex > -1 && aCmdEventArgs.synchronizeRow.rowIndex < jotGrid.Rows.Count)
                                    {
                                        jotGrid.CurrentCell = jotGrid.Rows[aCmdEventArgs.synchronizeRow.rowIndex].Cells[0];
                                    }
                                }
                            }
                            catch (Exception) { }
                        }
                        jotGrid.SetRowEnterEvent(true);
                    }
                    break;
                // Scrolls every grid except the source to the scroll's new first visible row and
                // moves its current cell to the source's current row. Scroll handling is
                // suppressed around each grid's change in the same way as for row synchronization.
                case JotGridLog.Command.SynchronizeScroll:
                    foreach (JotGridLog jotGrid in jotGrids)
                    {
                        jotGrid.SetScrollEvent(false);
                        if (jotGrid.Name != aCmdEventArgs.synchronizeLog.gridName)
                        {
                            try
                            {
                                // The scroll position is applied only when it is a valid row index
                                // in this grid, since the grids may hold different row counts.
                                if (aCmdEventArgs.synchronizeLog.scrollEventArgs.NewValue > -1 && aCmdEventArgs.synchronizeLog.scrollEventArgs.NewValue < jotGrid.Rows.Count)
                                {
                                    jotGrid.FirstDisplayedScrollingRowIndex = aCmdEventArgs.synchronizeLog.scrollEventArgs.NewValue;
                                }
                                if (jotGrid.CurrentCell != null)
                                {
                                    if (aCmdEventArgs.synchronizeLog.currentRowIndex > -1 && aCmdEventArgs.synchronizeLog.currentRowIndex < jotGrid.Rows.Count)
                                    {
                                        jotGrid.CurrentCell = jotGrid.Rows[aCmdEventArgs.synchronizeLog.currentRowIndex].Cells[0];
                                    }
                                }
                            }
                            catch (Exception) { }
                        }
                        jotGrid.SetScrollEvent(true);
                    }
                    break;
                case JotGridLog.Command.TimeZone:
                    if (CmdTimeZone != null)
                    {
                        CmdTimeZone(aCmd, aCmdEventArgs);
                    }
                    break;
                case JotGridLog.Command.Version:
                    if (CmdVersion != null)
                    {
                        CmdVersion(aCmd, aCmdEventArgs);
                    }
                    break;
            }
        }

        /// <summary>
        /// Public events carrying the commands that Command forwards, each with the command and its
        /// arguments unchanged.
        /// </summary>
        public event CmdAssignSetEventHandler CmdAssignSet;
        public delegate void CmdAssignSetEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdClearSetEventHandler CmdClearSet;
        public delegate void CmdClearSetEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdConnectEventHandler CmdConnect;
        public delegate void CmdConnectEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdComPortEventHandler CmdComPort;
        public delegate void CmdComPortEventHandler(JotGridLog.Command aCMd, CmdEventArgs aCmdEventArgs);

        public event CmdDeleteEventHandler CmdDelete;
        public delegate void CmdDeleteEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdMessageEventHandler CmdMessage;
        public delegate void CmdMessageEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdGpsEventHandler CmdGps;
        public delegate void CmdGpsEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdLatLongFormatHandler CmdLatLongFormat;
        public delegate void CmdLatLongFormatHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdSampleEventHandler CmdSample;
        public delegate void CmdSampleEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdTimeZoneEventHandler CmdTimeZone;
        public delegate void CmdTimeZoneEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);

        public event CmdVersonEventHandler CmdVersion;
        public delegate void CmdVersonEventHandler(JotGridLog.Command aCmd, CmdEventArgs aCmdEventArgs);
    }
}
