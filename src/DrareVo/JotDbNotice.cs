/*
 * Reads and writes notices and a single disclaimer in the same Access file as JotDbLog, through
 * the inherited Sql helpers. Notices carry an integer id, a date and text. Insert calls isFind
 * first, so a notice with the same date and text is not stored twice. GetDates returns ids and
 * dates, newest first, with the dates turned into display text.
 */
using System;
using System.Data;
using System.Collections.Generic;
namespace DrareVo
{
    class JotDbNotice : JotDb
    {
        const string TB_NOTICE = "Notice";
        const string TB_DISCLAIMER = "Disclaimer";
        public const string FLD_DISCLAIMER = "disclaimer";
        public const string FLD_NOTICE_ID = "notice_id";
        public const string FLD_NOTICE_DATE = "notice_date";
        public const string FLD_NOTICE = "notice";
        public const FieldType TYPE_DISCLAIMER = FieldType.String;
        public const FieldType TYPE_NOTICE_ID = FieldType.Integer;
        public const FieldType TYPE_NOTICE_DATE = FieldType.Date;
        public const FieldType TYPE_NOTICE = FieldType.String;
        public JotDbNotice()
        {
            DbDirectory = string.Format(@"{0}\DrareVo\", Environment.GetFolderPath(
            Environment.SpecialFolder.ApplicationData));
            DbFileName = JotDbLog.DB_LOG_FILE;
        }
        public void DeleteNoticeId(int aNoticeId)
        {
            SqlDelete(TB_NOTICE, SqlWhere(FLD_NOTICE_ID, "=", aNoticeId));
        }
        public DataTable GetDates()
        {
            DataTable lDt = null;
            using (DataTable lTempDt = SqlSelect(TB_NOTICE,
                new string[] { FLD_NOTICE_ID, FLD_NOTICE_DATE },
                "", SqlOrderDescending(FLD_NOTICE_DATE)))
            {
                if (lTempDt != null)
                {
                    // Clone copies only the schema, so the date column can still become a string
                    // column; changing DataType on a table that already holds rows throws.
                    lDt = lTempDt.Clone();
                    lDt.Columns[FLD_NOTICE_DATE].DataType = typeof(System.String);
                    for (int i = 0; i < lTempDt.Rows.Count; i++)
                    {
                        lDt.ImportRow(lTempDt.Rows[i]);
                        // lDt starts empty, so row i of the copy matches row i of the source; the
                        // original DateTime is formatted in 12-hour form, so 14:05 shows as 02:05
                        // PM.
                        lDt.Rows[i][FLD_NOTICE_DATE] = string.Format("{0:MMM dd yyyy hh:mm tt}",
                            lTempDt.Rows[i][FLD_NOTICE_DATE]);
                    }
                }
            }
            return lDt;
        }
        public string GetDisclaimer()
        {
            string lDisclaimer = "";
            using (DataTable lTempDt = SqlSelect(TB_DISCLAIMER, new string[] { FLD_DISCLAIMER }))
            {
                // No rows, or more than one, leaves the result as the empty string.
                if (lTempDt != null && lTempDt.Rows.Count == 1)
                {
                    lDisclaimer = lTempDt.Rows[0][FLD_DISCLAIMER].ToString();
                }
            }
            return lDisclaimer;
        }
        public string GetNotice(int aNoticeId)
        {
            return SqlSelect(TB_NOTICE, FLD_NOTICE, SqlWhere(FLD_NOTICE_ID, "=", aNoticeId));
        }
        public void Insert(string aDate, string aNotice)
        {
            if (!isFind(aDate, aNotice))
            {
                SqlInsert(TB_NOTICE,
                    new List<string> { FLD_NOTICE_DATE, FLD_NOTICE },
                    new List<string> { aDate, aNotice }, 
                    new List<FieldType> { FieldType.Date, FieldType.String });
            }
        }
        bool isFind(string aDate, string aNotice)
        {
            bool lResult = false;
            // Null becomes empty, and '#' is removed because the date goes between '#' delimiters,
            // the Access date literal form, in the condition built below.
            string lSafeDate = (aDate ?? "").Replace("#", "");
            using (DataTable lDt = SqlSelect(TB_NOTICE, new string[] { FLD_NOTICE },
                SqlWhere(new string[] { string.Format("[{0}] = #{1}#", FLD_NOTICE_DATE, lSafeDate) })))
            {
                if (lDt != null)
                {
                    foreach (DataRow lDr in lDt.Rows)
                    {
                        // After the date filter, the text is matched in memory by an exact,
                        // case-sensitive comparison.
                        if (lDr[FLD_NOTICE].ToString() == aNotice)
                        {
                            lResult = true;
                            break;
                        }
                    }
                }
            }
            return lResult;
        }
    }
}
