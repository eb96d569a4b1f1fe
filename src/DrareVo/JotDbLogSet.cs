/*
 * Wraps the "Set" table of the log database, each of whose rows holds one set with a date, a
 * per-period string number, a position, a sub-area, a fishing year, an assigned flag and a record
 * type. Reads go through the inherited SqlSelect and SqlSelectGroup helpers, and writes go through
 * Insert and the field-by-field Update. Insert asks GetLastString for the highest string number in
 * the packet's time window and stores one more. Assign and Unassign are thin wrappers that route
 * the flag change through Update.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DrareVo
{
    public class JotDbLogSet : JotDbLog
    {
        /// <summary>
        /// Table name passed to every query this class builds; the FLD_ constants are its column
        /// names and the TYPE_ constants pair a column with a field type.
        /// </summary>
        public const string TABLE = "Set";

        public const string FLD_ID = "set_id";
        public const string FLD_DATE = "set_date";
        public const string FLD_STRING = "set_string";
        public const string FLD_LATITUDE = "set_latitude";
        public const string FLD_LONGITUDE = "set_longitude";
        public const string FLD_SUB_AREA = "set_sub_area";
        public const string FLD_COMMENT = "set_comment";
        public const string FLD_FISHING_YEAR = "set_fishing_year";
        public const string FLD_ASSIGNED = "set_assigned";
        public const string FLD_RECORD_TYPE = "set_record_type";

        public const JotDb.FieldType TYPE_ID = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_DATE = JotDb.FieldType.Date;
        public const JotDb.FieldType TYPE_STRING = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_LATITUDE = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_LONGITUDE = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_SUB_AREA = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_COMMENT = JotDb.FieldType.String;
        public const JotDb.FieldType TYPE_FISHING_YEAR = JotDb.FieldType.Integer;
        public const JotDb.FieldType TYPE_ASSIGNED = JotDb.FieldType.Boolean;
        public const JotDb.FieldType TYPE_RECORD_TYPE = JotDb.FieldType.String;

        /// <summary>
        /// Hands the table name to the base log class so its inherited helpers act on the Set
        /// table.
        /// </summary>
        public JotDbLogSet() : base(TABLE)
        {
        }

        /// <summary>
        /// Writes true into the assigned flag of the row whose id is aSetId, with no check that the
        /// row exists; a non-integer id makes Update return without writing.
        /// </summary>
        public void Assign(string aSetId)
        {
            Update(FLD_ASSIGNED, "true", aSetId);
        }

        /// <summary>
        /// Returns every column of the table, newest date first. An empty aFishingYear applies no
        /// filter, so all years come back; any other text is run through int.Parse, which throws on
        /// non-numeric input.
        /// </summary>
        public DataTable Get(string aFishingYear)
        {
            // The inherited connection is closed before the select is issued.
            ConnectionClose();
            return SqlSelect(TABLE, new string[] { }, aFishingYear.Length > 0 ? SqlWhere(FLD_FISHING_YEAR, "=", int.Parse(aFishingYear)) : "",
                  string.Format("[{0}] desc", FLD_DATE));
        }

        /// <summary>
        /// Groups the table by fishing year, so each year appears once, and returns the first
        /// column of each grouped row as text; a null result gives an empty list.
        /// </summary>
        public List<string> GetFishingYears() // goes through Set table and records fishing years as list
        {
            List<string> rVal = new List<string>();
            using (DataTable dataTable = SqlSelectGroup(TABLE, FLD_FISHING_YEAR, string.Format("[{0}]", TABLE), FLD_FISHING_YEAR, "", ""))
            {
                if (dataTable != null)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        rVal.Add(row[0].ToString());
                    }
                }
            }
            return rVal;
        }

        /// <summary>
        /// Returns the highest string number dated within the TimeStart to TimeEnd bounds of the
        /// given time, or 0 when none is found. For example, stored values 1, 2 and 3 in that
        /// window give 3.
        /// </summary>
        public int GetLastString(DateTime aUtcDateTime)
        {
            int rVal = 0;
            // The dates are written as #...# literals, which is the date-literal form this SQL
            // dialect expects.
            DataTable dataTable = SqlSelect(TABLE, new string[] { },
                new string[] { string.Format("Max([{0}])", FLD_STRING)},
                    string.Format("[{0}] between #{1}# and #{2}#", FLD_DATE, TimeStart(aUtcDateTime), TimeEnd(aUtcDateTime)), "");
            // Max over no matching rows yields a null cell whose text is empty, and that case
            // falls through to the default of 0.
            if (dataTable != null && dataTable.Rows.Count > 0 && dataTable.Rows[0][0].ToString().Length > 0)
            {
                rVal = int.Parse(dataTable.Rows[0][0].ToString());
            }
            return rVal;
        }

        /// <summary>
        /// Returns null without querying when aSetId is not an integer, so only a parsed number is
        /// ever formatted into the filter.
        /// </summary>
        public DataTable GetById(string aSetId)
        {
            int setId;
            if (!int.TryParse(aSetId, out setId))
            {
                return null;
            }
            return SqlSelect(TABLE, new string[] { }, string.Format("[{0}] = {1}", FLD_ID, setId));
        }

        /// <summary>
        /// Adds a satellite-sourced set built from a GPS packet and returns the string number it
        /// was given. For example, if GetLastString returns 3 the row gets 4, and if nothing
        /// matches in the window it gets 1.
        /// </summary>
        public int Insert(JotItrac.PacketReceivedGpsPosition aPacket)
        {
            int inc = GetLastString(aPacket.DateTime()) + 1;

            // The field, value and field-type lists are parallel: the entry at each index must
            // describe the same column, so any change has to be made in all three at the same
            // position.
            List<string> fields = new List<string>() {
                FLD_DATE,
                FLD_LATITUDE,
                FLD_LONGITUDE,
                FLD_STRING,
                FLD_SUB_AREA,
                FLD_FISHING_YEAR,
                FLD_RECORD_TYPE
            };

            List<string> values = new List<string>() {
                aPacket.Date(),
                aPacket.Latitude(),
                aPacket.Longitude(),
                inc.ToString(),
                new JotDbMgntArea().GetSubArea(double.Parse(aPacket.Latitude()), double.Parse(aPacket.Longitude())),
                aPacket.DateTime().Year.ToString(),
                RECORD_TYPE_SATELLITE
            };

            List<FieldType> fieldTypes = new List<FieldType>() {
                FieldType.Date,
                FieldType.String,
                FieldType.String,
                FieldType.Integer,
                FieldType.String,
                FieldType.Integer,
                FieldType.String
            };
            Insert(fields, values, fieldTypes);
            return inc;
        }

        /// <summary>
        /// Writes one column of the row whose id is aKey, returning without a write when the key is
        /// not an integer. Each field converts the text to its column's type; int.Parse, bool.Parse
        /// and Convert.ToDateTime throw on text they cannot read.
        /// </summary>
        public void Update(string aField, string aValue, string aKey)
        {
            int key;
            if (!int.TryParse(aKey, out key))
            {
                return;
            }
            string sqlWhere = string.Format("[{0}] = {1}", FLD_ID, key);   
            // A field not named in the switch, such as the fishing year or record type, gets no
            // write when a value is given.
            if (aValue.Length > 0)
            {
                switch (aField)
                {
                    case FLD_DATE: SqlUpdate(TABLE, aField, Convert.ToDateTime(aValue), sqlWhere); break;
                    case FLD_ID: SqlUpdate(TABLE, aField, int.Parse(aValue), sqlWhere); break;
                    case FLD_STRING: SqlUpdate(TABLE, aField, int.Parse(aValue), sqlWhere); break;
                    case FLD_COMMENT: SqlUpdate(TABLE, aField, aValue, sqlWhere); break;
                    case FLD_ASSIGNED: SqlUpdate(TABLE, aField, bool.Parse(aValue), sqlWhere); break;
                    case FLD_LATITUDE: SqlUpdate(TABLE, aField, aValue, sqlWhere); break;
                    case FLD_LONGITUDE: SqlUpdate(TABLE, aField, aValue, sqlWhere); break;
                    case FLD_SUB_AREA: SqlUpdate(TABLE, aField, aValue, sqlWhere); break;
                }
            }
            else
            {
                // An empty value takes the three-argument SqlUpdate overload, which is given only
                // the field and the id filter.
                SqlUpdate(TABLE, aField, string.Format("[{0}] = {1}", FLD_ID, key));
            }
        }

        /// <summary>
        /// Clears the assigned flag only when aSetId is non-empty and the lookup returns exactly
        /// one row; otherwise it does nothing.
        /// </summary>
        public void Unassign(string aSetId)
        {
            if (aSetId.Length > 0)
            {
                using (DataTable dataTable = GetById(aSetId))
                {
                    if (dataTable != null && dataTable.Rows.Count == 1)
                    {
                        Update(FLD_ASSIGNED, "false", aSetId);
                    }
                }
            }
        }
    }
}
