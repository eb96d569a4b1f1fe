/*
 * Points a JotDb at the log database file in the user's application-data DrareVo folder.
 */
using System;

namespace DrareVo
{
    internal class JotDbTable : JotDb
    {
        public JotDbTable()
            : base()
        {
            DbDirectory = string.Format("{0}\\DrareVo\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            DbFileName = JotDbLog.DB_LOG_FILE;
        }
    }
}
