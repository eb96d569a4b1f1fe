/*
 * Keeps the records of the Haul table. New hauls come either from a GPS packet or from values the
 * caller supplies, and both paths fill the rest of the row from the first row of JotDbLogDefault.
 * A GPS haul is numbered one above the highest string number already logged in the TimeStart to
 * TimeEnd window of its date. Single columns are edited by key, and the field name decides the
 * value type. AssignSetString links a haul to a set row by copying the set's columns and working
 * out soak time, and ClearSetString undoes that link. Reads cover one fishing year, the distinct
 * years, and a report data source.
 */
namespace DrareVo
{
    using System.Collections.Generic;
    using System.Data;
    using System;
    using Microsoft.Reporting.WinForms;
    using static DrareVo.JotItrac;

    public class JotDbLogHaul : JotDbLog
    {
        /// <summary>
        /// Table name given to the base constructor and used by every SQL call below.
        /// </summary>
        private const string TABLE = "Haul";
        /// <summary>
        /// Column names of the Haul table, public so other code can name columns in Update and in
        /// its own queries.
        /// </summary>
        public const string FLD_ID = "haul_id";
        public const string FLD_DATE = "haul_date";
        public const string FLD_STRING = "haul_string";
        public const string FLD_LATITUDE = "haul_latitude";
        public const string FLD_LONGITUDE = "haul_longitude";
        public const string FLD_SUB_AREA = "haul_sub_area";
        public const string FLD_MIN_DEPTH = "haul_min_depth";
        public const string FLD_MAX_DEPTH = "haul_max_depth";
        public const string FLD_NUM_TRAPS = "haul_num_traps";
        public const string FLD_SOAK_TIME = "haul_soak_time";
        public const string FLD_WGT_UNIT_CATCH = "haul_wgt_unit_catch";
        public const string FLD_WGT_PR = "haul_wgt_pr";
        public const string FLD_WGT_MED = "haul_wgt_med_pr";
        public const string FLD_WGT_LG = "haul_wgt_lg_pr";
        public const string FLD_WGT_XL = "haul_wgt_xl_pr";
        public const string FLD_WGT_JUM = "haul_wgt_jum_pr";
        public const string FLD_WGT_SJM = "haul_wgt_sjm_pr";
        public const string FLD_WGT_COONSTRIPE = "haul_wgt_coonstripe";
        public const string FLD_WGT_HUMPBACK = "haul_wgt_humpback";
        public const string FLD_OCT_NUM_REL = "haul_oct_num_rel";
        public const string FLD_OCT_WGT_REL = "haul_oct_wgt_rel";
        public const string FLD_OCT_NUM_KPT = "haul_oct_num_kpt";
        public const string FLD_OCT_WGT_KPT = "haul_oct_wgt_kpt";
        public const string FLD_WGT_UNIT_OCTUPUS = "haul_wgt_unit_octopus";
        public const string FLD_NUM_TUNNEL_1 = "haul_num_tunnel_1";
        public const string FLD_NUM_TRAPS_1 = "haul_num_traps_1";
        public const string FLD_TRAP_TYPE_1 = "haul_trap_type_1";
        public const string FLD_NUM_TUNNEL_2 = "haul_num_tunnel_2";
        public const string FLD_NUM_TRAPS_2 = "haul_num_traps_2";
        public const string FLD_TRAP_TYPE_2 = "haul_trap_type_2";
        public const string FLD_NUM_TUNNEL_3 = "haul_num_tunnel_3";
        public const string FLD_NUM_TRAPS_3 = "haul_num_traps_3";
        public const string FLD_TRAP_TYPE_3 = "haul_trap_type_3";
        public const string FLD_VRN = "haul_vn";
        public const string FLD_FIN = "haul_fin";
        public const string FLD_REMARK = "haul_remark";
        public const string FLD_SET_ID = "haul_set_id";
        public const string FLD_SET_DATE = "haul_set_date";
        public const string FLD_SET_STRING = "haul_set_string";
        public const string FLD_SET_LATITUDE = "haul_set_latitude";
        public const string FLD_SET_LONGITUDE = "haul_set_longitude";
        public const string FLD_FISHING_YEAR = "haul_fishing_year";
        public const string FLD_RECORD_TYPE = "haul_record_type";
        /// <summary>
        /// Storage kind paired with each column constant above, for example the string numbers and
        /// the fishing year as integers and the coordinates as strings.
        /// </summary>
        public const JotDb.FieldType TYPE_ID = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_DATE = JotDb.FieldType.Date;
        public const JotDb.FieldType TYPE_STRING = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_LATITUDE = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_LONGITUDE = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_SUB_AREA = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_MIN_DEPTH = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_MAX_DEPTH = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_NUM_TRAPS = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_SOAK_TIME = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_UNIT_CATCH = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_WGT_PR = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_MED = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_LG = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_XL = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_JUM = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_SJM = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_COONSTRIPE = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_WGT_HUMPBACK = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_OCT_NUM_REL = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_OCT_WGT_REL = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_OCT_NUM_KPT = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_OCT_WGT_KPT = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_WGT_UNIT_OCTUPUS = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_NUM_TUNNEL_1 = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_NUM_TRAPS_1 = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_TRAP_TYPE_1 = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_NUM_TUNNEL_2 = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_NUM_TRAPS_2 = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_TRAP_TYPE_2 = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_NUM_TUNNEL_3 = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_NUM_TRAPS_3 = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_TRAP_TYPE_3 = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_VRN = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_FIN = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_REMARK = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_SET_ID = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_SET_DATE = JotDb.FieldType.Date;
        public const JotDb.FieldType TYPE_SET_STRING = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_SET_LATITUDE = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_SET_LONGITUDE = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_FISHING_YEAR = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_RECORD_TYPE = JotDb.FieldType.String;
        /// <summary>
        /// Messages AssignSetString returns when it refuses a link; the first one gets the date and
        /// string of the haul that already holds the set appended to it.
        /// </summary>
        private const string MSG_SET_ID_ASSIGNED = "Cannot assign, set string already assigned to another haul";
        private const string MSG_SET_ID_DATE = "Cannot assign, set string date is greater than haul date";
        private const string MSG_ASSIGNED = "Haul string already assigned to a set, to reassign a set string click the Clear button";

        /// <summary>
        /// Binds the base log class to the Haul table.
        /// </summary>
        public JotDbLogHaul() : base(TABLE) { }

        /// <summary>
        /// Returns a message for the caller to show. It returns an empty string when aSetId is
        /// empty, when the haul is not found as exactly one row, or when aJotDbLogDefault is null
        /// on either the "already used" or the success path. An update happens only after three
        /// checks pass in order: no haul holds the set yet, this haul has no set yet, and the set
        /// is not dated after the haul. A null aSetId throws on Length.
        /// </summary>
        public string AssignSetString(string aSetId, string aHaulId, ref JotDbLogSet aJotDbLogSet, ref JotDbLogDefault aJotDbLogDefault)
        {
            string result = "";
            if (aSetId.Length > 0)
            {
                // A set can belong to only one haul, so any haul row already carrying this set id
                // blocks the link. The first such row's date, converted to the default time zone,
                // and its string go into the message. A non-numeric aSetId makes GetSetId return
                // null, which falls through to the else branch.
                DataTable haulTable = GetSetId(aSetId);
                if ((haulTable != null) && (haulTable.Rows.Count > 0))
                {
                    if (aJotDbLogDefault != null)
                    {
                        result = MSG_SET_ID_ASSIGNED + " - " + aJotDbLogDefault.GetTimeZoneDate((DateTime)haulTable.Rows[0][FLD_DATE]).ToString("MMM-dd-yyyy HH:mm") + ", string " + haulTable.Rows[0][FLD_STRING].ToString();
                    }
                }
                else
                {
                    // The haul must match exactly one row; on zero rows or a non-numeric id the
                    // method returns an empty string and changes nothing.
                    haulTable = GetHaulId(aHaulId);
                    if ((haulTable != null) && (haulTable.Rows.Count == 1))
                    {
                        // A non-empty set id on the haul means it is already linked, so the user
                        // must clear it first.
                        if (haulTable.Rows[0][FLD_SET_ID].ToString().Length > 0)
                        {
                            result = MSG_ASSIGNED;
                        }
                        else if (aJotDbLogSet != null)
                        {
                            // Reads the set row from the set log; the finally block below disposes
                            // it whichever branch is taken.
                            DataTable setTable = aJotDbLogSet.GetById(aSetId);
                            try
                            {
                                if ((setTable != null) && (setTable.Rows.Count == 1))
                                {
                                    // The check refuses only when the set date is later than the
                                    // haul date; equal times are allowed and give a soak time of
                                    // 0.
                                    if (DateTime.Compare((DateTime)setTable.Rows[0]["set_date"], (DateTime)haulTable.Rows[0][FLD_DATE]) > 0)
                                    {
                                        result = MSG_SET_ID_DATE;
                                    }
                                    else
                                    {
                                        // Copies the set's id, string, date and coordinates onto
                                        // the haul and sets soak time to whole hours from set to
                                        // haul. Adding 0.5 before the int cast rounds to the
                                        // nearest hour, which works because the date check keeps
                                        // the difference non-negative. Example: set 06:00 and haul
                                        // 18:40 gives 12.67 + 0.5 = 13.17, stored as 13. The three
                                        // lists line up by index.
                                        SqlUpdate(TABLE,
                                            new List<string>() { FLD_SET_ID, FLD_SET_STRING, FLD_SET_DATE, FLD_SET_LATITUDE, FLD_SET_LONGITUDE, FLD_SOAK_TIME },
                                            new List<string>() { setTable.Rows[0]["set_id"].ToString(), setTable.Rows[0]["set_string"].ToString(), setTable.Rows[0]["set_date"].ToString(), setTable.Rows[0]["set_latitude"].ToString(), setTable.Rows[0]["set_longitude"].ToString(), ((int)(((DateTime)haulTable.Rows[0][FLD_DATE] - (DateTime)setTable.Rows[0]["set_date"]).TotalHours + 0.5)).ToString() },
                                            new List<FieldType>() { FieldType.Integer, FieldType.Integer, FieldType.Date, FieldType.String, FieldType.String, FieldType.Integer },
                                            SqlWhere(FLD_ID, "=", (int)haulTable.Rows[0][FLD_ID]));
                                        // Marks the set as assigned in the set log only after the
                                        // haul row holds the link.
                                        aJotDbLogSet.Assign(aSetId);
                                        if (aJotDbLogDefault != null)
                                        {
                                            // Success text gives set string and date, then haul
                                            // string and date, with both dates shown in the
                                            // default time zone.
                                            result = string.Format("Set string {0}, {1} assigned to haul string {2}, {3}",
                                                setTable.Rows[0]["set_string"].ToString(),
                                                aJotDbLogDefault.GetTimeZoneDate((DateTime)setTable.Rows[0]["set_date"]).ToString("MMM-dd-yyyy HH:mm"),
                                                haulTable.Rows[0][FLD_STRING].ToString(),
                                                aJotDbLogDefault.GetTimeZoneDate((DateTime)haulTable.Rows[0][FLD_DATE]).ToString("MMM-dd-yyyy HH:mm"));
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Frees the set table whether the branch updated, refused or
                                // threw.
                                if (setTable != null) { setTable.Dispose(); }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlinks a haul from its set. The set log is told first, using the set id the haul
        /// currently holds, which may be empty. The haul's set columns are then blanked and its
        /// soak time reset to the stored default. The int.Parse in the WHERE clause is reached only
        /// after GetHaulId has parsed the same text, so it cannot fail there. A null aJotDbLogSet
        /// skips the set-log call but still clears the haul.
        /// </summary>
        public void ClearSetString(string aHaulId, ref JotDbLogSet aJotDbLogSet)
        {
            if (aHaulId.Length > 0)
            {
                using (DataTable haulTable = GetHaulId(aHaulId))
                {
                    if ((haulTable != null) && (haulTable.Rows.Count == 1))
                    {
                        if (aJotDbLogSet != null)
                        {
                            aJotDbLogSet.Unassign(haulTable.Rows[0][FLD_SET_ID].ToString());
                        }
                        // Empty strings are passed for the five set columns, and the soak time
                        // comes from a new JotDbLogDefault read of default_soak_time.
                        SqlUpdate(TABLE,
                                            new List<string>() { FLD_SET_ID, FLD_SET_STRING, FLD_SET_DATE, FLD_SET_LATITUDE, FLD_SET_LONGITUDE, FLD_SOAK_TIME },
                                            new List<string>() { "", "", "", "", "", new JotDbLogDefault().Get("default_soak_time") },
                                            new List<FieldType>() { FieldType.Integer, FieldType.Integer, FieldType.Date, FieldType.String, FieldType.String, FieldType.Integer },
                                            SqlWhere(FLD_ID, "=", int.Parse(aHaulId)));
                    }
                }
            }
        }

        /// <summary>
        /// Closes any open connection before selecting. An empty year returns every haul; otherwise
        /// only rows of that fishing year are returned, and int.Parse throws on non-numeric text.
        /// Rows are ordered by haul date, newest first.
        /// </summary>
        public DataTable Get(string aFishingYear)
        {
            ConnectionClose();
            return SqlSelect(TABLE, new string[] { }, aFishingYear.Length > 0 ? SqlWhere(FLD_FISHING_YEAR, "=", int.Parse(aFishingYear)) : "", string.Format("[{0}] desc", FLD_DATE));
        }

        /// <summary>
        /// Returns each fishing year in the table once, as text, by grouping on the year column. A
        /// null result from the grouped select gives an empty list.
        /// </summary>
        public List<string> GetFishingYears()
        {
            List<string> result = new List<string>();
            using (DataTable dt = SqlSelectGroup(TABLE, FLD_FISHING_YEAR, string.Format("[{0}]", TABLE), FLD_FISHING_YEAR, "", ""))
            {
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        result.Add(dr[0].ToString());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the largest string number among hauls dated between TimeStart and TimeEnd of the
        /// given time. When no haul falls in that window, Max yields an empty value and the method
        /// returns 0. The GPS Insert adds 1 to this, so the first haul in a window gets string 1,
        /// and a window whose maximum is 4 gets 5 next.
        /// </summary>
        public int GetLastString(DateTime aUtcDateTime)
        {
            DataTable dt = SqlSelect(TABLE, new string[] { }, new string[] { string.Format("Max([{0}])", FLD_STRING) },
                string.Format("[{0}] between #{1}# and #{2}#", FLD_DATE, TimeStart(aUtcDateTime), TimeEnd(aUtcDateTime)), "");
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                if (dt.Rows[0][0].ToString().Length > 0)
                {
                    return int.Parse(dt.Rows[0][0].ToString());
                }
            }
            return 0;
        }

        /// <summary>
        /// Report data source built from every column and row of the Haul table.
        /// </summary>
        public ReportDataSource GetReport()
        {
            return GetReport(TABLE, string.Format("select * from [{0}]", TABLE));
        }

        /// <summary>
        /// Builds a new haul row from a GPS fix and returns the string number it was given. The
        /// number is derived before the insert from GetLastString for the fix's time. Location,
        /// fishing year, sub area and the satellite record type come from the packet, and the
        /// remaining columns come from the defaults.
        /// </summary>
        public int Insert(PacketReceivedGpsPosition aGps)
        {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();
            List<FieldType> types = new List<FieldType>();
            // The GPS time chooses the numbering window, so fixes in the same window share one
            // sequence.
            int stringNumber = GetLastString(aGps.DateTime()) + 1;
            fields.Add(FLD_STRING);
            values.Add(stringNumber.ToString());
            types.Add(FieldType.Integer);
            fields.Add(FLD_DATE);
            values.Add(aGps.Date());
            types.Add(FieldType.Date);
            fields.Add(FLD_LATITUDE);
            values.Add(aGps.Latitude());
            types.Add(FieldType.String);
            fields.Add(FLD_LONGITUDE);
            values.Add(aGps.Longitude());
            types.Add(FieldType.String);
            fields.Add(FLD_FISHING_YEAR);
            // The fishing year stored is the calendar year of the GPS time.
            values.Add(aGps.DateTime().Year.ToString());
            types.Add(FieldType.Integer);
            fields.Add(FLD_SUB_AREA);
            // Looks up the sub area from the coordinates. The latitude and longitude text is
            // parsed with double.Parse under the current culture, and text it cannot parse throws.
            values.Add(new JotDbMgntArea().GetSubArea(double.Parse(aGps.Latitude()), double.Parse(aGps.Longitude())));
            types.Add(FieldType.String);
            fields.Add(FLD_RECORD_TYPE);
            values.Add(RECORD_TYPE_SATELLITE);
            types.Add(FieldType.String);
            // Only the first defaults row is used. If the defaults table is empty, the vessel,
            // unit, soak, depth, trap and tunnel columns are left out of the insert entirely.
            using (DataTable dt = new JotDbLogDefault().Get())
            {
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    fields.Add(FLD_VRN);
                    values.Add(dt.Rows[0]["default_vrn"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_FIN);
                    values.Add(dt.Rows[0]["default_fin"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_WGT_UNIT_CATCH);
                    values.Add(dt.Rows[0]["default_weight_unit_catch"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_WGT_UNIT_OCTUPUS);
                    values.Add(dt.Rows[0]["default_weight_unit_octopus"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_SOAK_TIME);
                    values.Add(dt.Rows[0]["default_soak_time"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_MIN_DEPTH);
                    values.Add(dt.Rows[0]["default_min_depth"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_MAX_DEPTH);
                    values.Add(dt.Rows[0]["default_max_depth"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS);
                    values.Add(dt.Rows[0]["default_num_traps"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS_1);
                    values.Add(dt.Rows[0]["default_num_traps_1"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS_2);
                    values.Add(dt.Rows[0]["default_num_traps_2"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS_3);
                    values.Add(dt.Rows[0]["default_num_traps_3"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TUNNEL_1);
                    values.Add(dt.Rows[0]["default_num_tunnel_1"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TUNNEL_2);
                    values.Add(dt.Rows[0]["default_num_tunnel_2"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TUNNEL_3);
                    values.Add(dt.Rows[0]["default_num_tunnel_3"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_TRAP_TYPE_1);
                    values.Add(dt.Rows[0]["default_trap_type_1"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_TRAP_TYPE_2);
                    values.Add(dt.Rows[0]["default_trap_type_2"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_TRAP_TYPE_3);
                    values.Add(dt.Rows[0]["default_trap_type_3"].ToString());
                    types.Add(FieldType.String);
                }
            }
            // The three lists are parallel: entry i of each describes one column, so any field
            // added must be added to all three at the same point.
            Insert(fields, values, types);
            return stringNumber;
        }

        /// <summary>
        /// Inserts a haul whose string number, sub area, fishing year and record type are given by
        /// the caller, with no numbering or area lookup done here. The same first defaults row
        /// fills the other columns, and no value is returned.
        /// </summary>
        public void Insert(string aUtcDateTime, string aStringNumber, string aLatitude, string aLongitude, string aSubArea, string aFishingYear, string aRecordType)
        {
            List<string> fields = new List<string>();
            List<string> values = new List<string>();
            List<FieldType> types = new List<FieldType>();
            fields.Add(FLD_STRING);
            values.Add(aStringNumber);
            types.Add(FieldType.Integer);
            fields.Add(FLD_DATE);
            values.Add(aUtcDateTime);
            types.Add(FieldType.Date);
            fields.Add(FLD_LATITUDE);
            values.Add(aLatitude);
            types.Add(FieldType.String);
            fields.Add(FLD_LONGITUDE);
            values.Add(aLongitude);
            types.Add(FieldType.String);
            fields.Add(FLD_FISHING_YEAR);
            values.Add(aFishingYear);
            types.Add(FieldType.Integer);
            fields.Add(FLD_SUB_AREA);
            values.Add(aSubArea);
            types.Add(FieldType.String);
            fields.Add(FLD_RECORD_TYPE);
            values.Add(aRecordType);
            types.Add(FieldType.String);
            using (DataTable dt = new JotDbLogDefault().Get())
            {
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    fields.Add(FLD_VRN);
                    values.Add(dt.Rows[0]["default_vrn"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_FIN);
                    values.Add(dt.Rows[0]["default_fin"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_WGT_UNIT_CATCH);
                    values.Add(dt.Rows[0]["default_weight_unit_catch"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_WGT_UNIT_OCTUPUS);
                    values.Add(dt.Rows[0]["default_weight_unit_octopus"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_SOAK_TIME);
                    values.Add(dt.Rows[0]["default_soak_time"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_MIN_DEPTH);
                    values.Add(dt.Rows[0]["default_min_depth"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_MAX_DEPTH);
                    values.Add(dt.Rows[0]["default_max_depth"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS);
                    values.Add(dt.Rows[0]["default_num_traps"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS_1);
                    values.Add(dt.Rows[0]["default_num_traps_1"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS_2);
                    values.Add(dt.Rows[0]["default_num_traps_2"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TRAPS_3);
                    values.Add(dt.Rows[0]["default_num_traps_3"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TUNNEL_1);
                    values.Add(dt.Rows[0]["default_num_tunnel_1"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TUNNEL_2);
                    values.Add(dt.Rows[0]["default_num_tunnel_2"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_NUM_TUNNEL_3);
                    values.Add(dt.Rows[0]["default_num_tunnel_3"].ToString());
                    types.Add(FieldType.Integer);
                    fields.Add(FLD_TRAP_TYPE_1);
                    values.Add(dt.Rows[0]["default_trap_type_1"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_TRAP_TYPE_2);
                    values.Add(dt.Rows[0]["default_trap_type_2"].ToString());
                    types.Add(FieldType.String);
                    fields.Add(FLD_TRAP_TYPE_3);
                    values.Add(dt.Rows[0]["default_trap_type_3"].ToString());
                    types.Add(FieldType.String);
                }
            }
            // Same parallel-list contract as the GPS Insert.
            Insert(fields, values, types);
        }

        /// <summary>
        /// Sets one column of one haul. A key that is not an integer makes the call do nothing.
        /// </summary>
        public void Update(string aField, string aValue, string aKey)
        {
            int key;
            if (!int.TryParse(aKey, out key))
            {
                return;
            }
            // The key has already parsed as an integer, so only its numeric form is written into
            // the WHERE text.
            string sqlWhere = string.Format("[{0}] = {1}", JotDbLogHaul.FLD_ID, key);
            // With a value present, the field name picks the typed SqlUpdate overload. Names not
            // listed in the switch, such as FLD_ID, FLD_STRING, FLD_SET_ID, FLD_FISHING_YEAR and
            // FLD_RECORD_TYPE, are silently ignored.
            if (aValue.Length > 0)
            {
                switch (aField)
                {
                    case FLD_DATE:
                    case FLD_SET_DATE:
                        // Convert.ToDateTime reads the text under the current culture and throws
                        // on text it cannot read.
                        SqlUpdate(TABLE, aField, Convert.ToDateTime(aValue), sqlWhere);
                        break;
                    case FLD_FIN:
                    case FLD_MAX_DEPTH:
                    case FLD_MIN_DEPTH:
                    case FLD_NUM_TRAPS:
                    case FLD_NUM_TRAPS_1:
                    case FLD_NUM_TRAPS_2:
                    case FLD_NUM_TRAPS_3:
                    case FLD_NUM_TUNNEL_1:
                    case FLD_NUM_TUNNEL_2:
                    case FLD_NUM_TUNNEL_3:
                    case FLD_OCT_NUM_KPT:
                    case FLD_OCT_NUM_REL:
                    case FLD_SET_STRING:
                    case FLD_SOAK_TIME:
                    case FLD_VRN:
                    case FLD_WGT_COONSTRIPE:
                    case FLD_WGT_HUMPBACK:
                    case FLD_WGT_JUM:
                    case FLD_WGT_LG:
                    case FLD_WGT_MED:
                    case FLD_WGT_PR:
                    case FLD_WGT_SJM:
                    case FLD_WGT_XL:
                        // int.Parse throws on text that is not a whole number, such as a decimal
                        // weight.
                        SqlUpdate(TABLE, aField, int.Parse(aValue), sqlWhere);
                        break;
                    case FLD_LATITUDE:
                    case FLD_LONGITUDE:
                    case FLD_OCT_WGT_KPT:
                    case FLD_OCT_WGT_REL:
                    case FLD_REMARK:
                    case FLD_SET_LATITUDE:
                    case FLD_SET_LONGITUDE:
                    case FLD_SUB_AREA:
                    case FLD_TRAP_TYPE_1:
                    case FLD_TRAP_TYPE_2:
                    case FLD_TRAP_TYPE_3:
                    case FLD_WGT_UNIT_CATCH:
                    case FLD_WGT_UNIT_OCTUPUS:
                        SqlUpdate(TABLE, aField, aValue, sqlWhere);
                        break;
                }
            }
            else
            {
                // An empty value calls the overload that takes no value, for any field name,
                // including those the switch ignores.
                SqlUpdate(TABLE, aField, sqlWhere);
            }
        }

        /// <summary>
        /// Returns every column of the haul with this id, or null when the id is not an integer,
        /// which callers treat the same as not found.
        /// </summary>
        private DataTable GetHaulId(string aHaulId)
        {
            int haulId;
            if (!int.TryParse(aHaulId, out haulId))
            {
                return null;
            }
            return SqlSelect(TABLE, new string[] { }, string.Format("[{0}] = {1}", FLD_ID, haulId));
        }

        /// <summary>
        /// Returns every haul already linked to this set id, or null when the id is not an integer;
        /// AssignSetString uses a non-empty result to refuse a second link.
        /// </summary>
        private DataTable GetSetId(string aSetId)
        {
            int setId;
            if (!int.TryParse(aSetId, out setId))
            {
                return null;
            }
            return SqlSelect(TABLE, new string[] { }, string.Format("[{0}] = {1}", FLD_SET_ID, setId));
        }
    }
}
