/*
 * Carries one of five payloads for a command event: a grid cell event, a message, an AssignSet, a
 * SynchronizeScroll or a SynchronizeRow. Each constructor sets only its own field and leaves the
 * rest at their default values, so a handler reads the field that matches.
 */
using System;
using System.Windows.Forms;
using DrareVo;

namespace JotEventArgs
{
    public class CmdEventArgs : EventArgs
    {
        public DataGridViewCellEventArgs dataGridCellEventArgs;
        public string message;
        public AssignSet assignSet;
        public SynchronizeScroll synchronizeLog;
        public SynchronizeRow synchronizeRow;

        public CmdEventArgs(DataGridViewCellEventArgs aDataGridCellEventArgs)
        {
            dataGridCellEventArgs = aDataGridCellEventArgs;
        }

        public CmdEventArgs(string aMessage)
        {
            message = aMessage;
        }

        public CmdEventArgs(AssignSet aAssignSet)
        {
            assignSet = aAssignSet;
        }

        public CmdEventArgs(SynchronizeScroll aSynchronizeLog)
        {
            synchronizeLog = aSynchronizeLog;
        }

        public CmdEventArgs(SynchronizeRow aSynchronizeRow)
        {
            synchronizeRow = aSynchronizeRow;
        }
    }
}
