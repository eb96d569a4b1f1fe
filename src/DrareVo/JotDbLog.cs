/*
 * Wraps one table of the per-user Access log database, with the table name fixed at construction
 * and each query passed to the inherited Sql helpers. It also turns a UTC instant into UTC
 * boundary strings for the Pacific-time day that contains it.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
namespace DrareVo
{
    public class JotDbLog : JotDb
    {
        public const string VERSION = "1";
        public const string DB_LOG_FILE = "Prawn.1.accdb";
        public const string RECORD_TYPE_MANUAL = "Entered";
        public const string RECORD_TYPE_SATELLITE = "Satellite";
        string Table { get; set; }
        /// <summary>
        /// The table name set here is used by every query method. The file is DB_LOG_FILE in a
        /// DrareVo folder under the roaming AppData path, which JotDbNotice also uses.
        /// </summary>
        public JotDbLog(string aTable)
        {
            Table = aTable;
            DbDirectory = string.Format(@"{0}\DrareVo\", Environment.GetFolderPath(
                Environment.SpecialFolder.ApplicationData));
            DbFileName = DB_LOG_FILE;
        }
        public void Delete(string aField, string aValue)
        {
            SqlDelete(Table, SqlWhere(aField, "=", aValue));
        }
        public void Delete(string aField, Int32 aValue)
        {
            SqlDelete(Table, SqlWhere(aField, "=", aValue));
        }
        public DataTable Get()
        {
            return SqlSelect(Table, new string[] { });
        }
        public string Get(string aField)
        {
            return SqlSelect(Table, aField, "");
        }
        public void Insert(List<string> aFields, List<string> aValues, List<FieldType> aValueTypes)
        {
            SqlInsert(Table, aFields, aValues, aValueTypes);
        }
        /// <summary>
        /// Time should be in UTC. (in the file first convert the time to UTC from local)
        /// From UTC to BC
        /// </summary>
        public string TimeStart(DateTime aUtcDateTime)
        {
            // Shifts the instant into Pacific time to find its local calendar day; at an offset of
            // -8 hours, 03:00 UTC falls on the previous Pacific day.
            DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(aUtcDateTime, TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time"));
            // Local midnight of that day goes back to UTC, so at -8 hours it becomes 08:00 UTC
            // (07:00 in daylight time); seconds are left out of the string.
            return TimeZoneInfo.ConvertTimeToUtc(new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0),
                TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time")).ToString("MMM-dd-yyyy HH:mm");
        }

        /// <summary>
        /// Time should be in UTC. (in the file first convert the time to UTC from local)
        /// From UTC to BC
        /// </summary>
        public string TimeEnd(DateTime aUtcDateTime)
        {
            DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(aUtcDateTime, TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time"));
            // Using 23:59:59 closes the day one second early; at -8 hours this gives 07:59:59 UTC
            // on the next calendar day, and the string keeps seconds.
            return TimeZoneInfo.ConvertTimeToUtc(new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59),
                TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time")).ToString("MMM-dd-yyyy HH:mm:ss");
        }
    }
}
