/*
 * Exports one fishing year's haul records into a new Access database file that holds a single
 * Prawn table. Export points the inherited DbDirectory and DbFileName at the target file and calls
 * CreateDb, then CreateTable. Only when both return empty text does it read the year's hauls from
 * JotDbLogHaul and insert one row per haul through SqlInsert. Each row is passed as three parallel
 * lists: column names, column kinds and string values. AssignField and AssignFieldWeight supply
 * defaults for missing data, and JotLatLongFormat and JotDbMgntArea split positions and areas into
 * separate columns. The FLD, DATA and TYPE constants give each column's name, its Access SQL type
 * and its JotDb.FieldType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data;
using System.Globalization;

namespace DrareVo
{
    /// <summary>
    /// The target location lives in inherited state, so after Export runs, an instance keeps
    /// pointing at that year's file until DbDirectory and DbFileName are set again.
    /// </summary>
    internal class JotDbDfo : JotDb
    {
        #region Constants
        /// <summary>
        /// Default file name set by the constructor; Export replaces it with the fishing year
        /// followed by its own aDbFile argument.
        /// </summary>
        public const string DB_FILE = "PrawnLog.mdb";

        /// <summary>
        /// The one table that CreateTable defines and that every exported haul row is inserted
        /// into.
        /// </summary>
        private const string TABLE = "Prawn";

        /// <summary>
        /// Column names; the same constant appears in the CREATE TABLE text and in Export's insert
        /// column list, so renaming a constant keeps both in step.
        /// </summary>
        private const string FLD_CFV = "CFV";
        private const string FLD_FIN = "FIN";
        private const string FLD_YEAR = "YEAR";
        private const string FLD_MONTH = "MONTH";
        private const string FLD_DAY = "DAY";
        private const string FLD_HOUR = "HOUR";
        private const string FLD_STAT_AREA = "STAT_AREA";
        private const string FLD_SUB_AREA = "SUB_AREA";
        private const string FLD_MIN_DEPTH = "MIN_DEPTH";
        private const string FLD_MAX_DEPTH = "MAX_DEPTH";
        private const string FLD_NUM_TRAPS = "NUM_TRAPS";
        private const string FLD_WEIGHT_PRAWNS = "WEIGHT_PRAWNS";
        private const string FLD_WEIGHT_COONSTRIPE = "WEIGHT_COONSTRIPE";
        private const string FLD_WEIGHT_HUMPBACK = "WEIGHT_HUMPBACK";
        private const string FLD_REMARKS_CODE = "REMARKS_CODE";

        private const string FLD_TRAP_TYPE_1 = "TRAP_TYPE_1";
        private const string FLD_NUM_TUNNEL_1 = "NUM_TUNNEL_1";
        private const string FLD_NUM_TRAPS_1 = "NUM_TRAPS_1";

        private const string FLD_TRAP_TYPE_2 = "TRAP_TYPE_2";
        private const string FLD_NUM_TUNNEL_2 = "NUM_TUNNEL_2";
        private const string FLD_NUM_TRAPS_2 = "NUM_TRAPS_2";

        private const string FLD_TRAP_TYPE_3 = "TRAP_TYPE_3";
        private const string FLD_NUM_TUNNEL_3 = "NUM_TUNNEL_3";
        private const string FLD_NUM_TRAPS_3 = "NUM_TRAPS_3";

        private const string FLD_LAT_DEG = "LAT_DEG";
        private const string FLD_LAT_MIN = "LAT_MIN";
        private const string FLD_LONG_DEG = "LONG_DEG";
        private const string FLD_LONG_MIN = "LONG_MIN";
        private const string FLD_SOAK_TIME = "SOAK_TIME";
        private const string FLD_WEIGHT_UNIT = "WEIGHT_UNIT";
        private const string FLD_WGT_MED_PR = "WGT_MED_PR";
        private const string FLD_WGT_LG_PR = "WGT_LG_PR";
        private const string FLD_WGT_XL_PR = "WGT_XL_PR";
        private const string FLD_WGT_JUM_PR = "WGT_JUM_PR";
        private const string FLD_WGT_SJM_PR = "WGT_SJM_PR";
        private const string FLD_OCT_NUM_REL = "OCT_NUM_REL";
        private const string FLD_OCT_WGT_REL = "OCT_WGT_REL";
        private const string FLD_OCT_NUM_KPT = "OCT_NUM_KPT";
        private const string FLD_OCT_WGT_KPT = "OCT_WGT_KPT";
        private const string FLD_PAGE_NUM = "PAGE_NUM";
        private const string FLD_LINE_NUM = "LINE_NUM";
        private const string FLD_REC_STATUS = "REC_STATUS";

        /// <summary>
        /// Access SQL type names spliced verbatim into CreateTable's column definitions; TEXT (n)
        /// limits string length, so trap types hold 2 characters and the weight unit 3.
        /// </summary>
        private const string DATA_CFV = "LONG";
        private const string DATA_FIN = "LONG";
        private const string DATA_YEAR = "LONG";
        private const string DATA_MONTH = "BYTE";
        private const string DATA_DAY = "BYTE";
        private const string DATA_HOUR = "BYTE";
        private const string DATA_STAT_AREA = "BYTE";
        private const string DATA_SUB_AREA = "BYTE";
        private const string DATA_MIN_DEPTH = "LONG";
        private const string DATA_MAX_DEPTH = "LONG";
        private const string DATA_NUM_TRAPS = "LONG";
        private const string DATA_WEIGHT_PRAWNS = "LONG";
        private const string DATA_WEIGHT_COONSTRIPE = "LONG";
        private const string DATA_WEIGHT_HUMPBACK = "LONG";
        private const string DATA_REMARKS_CODE = "LONG";

        private const string DATA_TRAP_TYPE_1 = "TEXT (2)";
        private const string DATA_NUM_TUNNEL_1 = "BYTE";
        private const string DATA_NUM_TRAPS_1 = "LONG";

        private const string DATA_TRAP_TYPE_2 = "TEXT (2)";
        private const string DATA_NUM_TUNNEL_2 = "BYTE";
        private const string DATA_NUM_TRAPS_2 = "LONG";

        private const string DATA_TRAP_TYPE_3 = "TEXT (2)";
        private const string DATA_NUM_TUNNEL_3 = "BYTE";
        private const string DATA_NUM_TRAPS_3 = "LONG";

        private const string DATA_LAT_DEG = "LONG";
        private const string DATA_LAT_MIN = "SINGLE";
        private const string DATA_LONG_DEG = "LONG";
        private const string DATA_LONG_MIN = "SINGLE";
        private const string DATA_SOAK_TIME = "LONG";
        private const string DATA_WEIGHT_UNIT = "TEXT (3)";
        private const string DATA_WGT_MED_PR = "LONG";
        private const string DATA_WGT_LG_PR = "LONG";
        private const string DATA_WGT_XL_PR = "LONG";
        private const string DATA_WGT_JUM_PR = "LONG";
        private const string DATA_WGT_SJM_PR = "LONG";
        private const string DATA_OCT_NUM_REL = "LONG";
        private const string DATA_OCT_WGT_REL = "SINGLE";
        private const string DATA_OCT_NUM_KPT = "LONG";
        private const string DATA_OCT_WGT_KPT = "SINGLE";
        private const string DATA_PAGE_NUM = "LONG";
        private const string DATA_LINE_NUM = "LONG";
        private const string DATA_REC_STATUS = "BYTE";

        /// <summary>
        /// JotDb.FieldType for each column, matching the DATA types above: LONG and BYTE correspond
        /// to Integer, SINGLE to Single, and TEXT to String.
        /// </summary>
        private const JotDb.FieldType TYPE_CFV = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_FIN = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_YEAR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_MONTH = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_DAY = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_HOUR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_STAT_AREA = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_SUB_AREA = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_MIN_DEPTH = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_MAX_DEPTH = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_NUM_TRAPS = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WEIGHT_PRAWNS = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WEIGHT_COONSTRIPE = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WEIGHT_HUMPBACK = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_REMARKS_CODE = JotDb.FieldType.Integer;

        private const JotDb.FieldType TYPE_TRAP_TYPE_1 = JotDb.FieldType.String;
        private const JotDb.FieldType TYPE_NUM_TUNNEL_1 = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_NUM_TRAPS_1 = JotDb.FieldType.Integer;

        private const JotDb.FieldType TYPE_TRAP_TYPE_2 = JotDb.FieldType.String;
        private const JotDb.FieldType TYPE_NUM_TUNNEL_2 = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_NUM_TRAPS_2 = JotDb.FieldType.Integer;

        private const JotDb.FieldType TYPE_TRAP_TYPE_3 = JotDb.FieldType.String;
        private const JotDb.FieldType TYPE_NUM_TUNNEL_3 = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_NUM_TRAPS_3 = JotDb.FieldType.Integer;

        private const JotDb.FieldType TYPE_LAT_DEG = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_LAT_MIN = JotDb.FieldType.Single;
        private const JotDb.FieldType TYPE_LONG_DEG = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_LONG_MIN = JotDb.FieldType.Single;
        private const JotDb.FieldType TYPE_SOAK_TIME = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WEIGHT_UNIT = JotDb.FieldType.String;
        private const JotDb.FieldType TYPE_WGT_MED_PR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WGT_LG_PR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WGT_XL_PR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WGT_JUM_PR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_WGT_SJM_PR = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_OCT_NUM_REL = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_OCT_WGT_REL = JotDb.FieldType.Single;
        private const JotDb.FieldType TYPE_OCT_NUM_KPT = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_OCT_WGT_KPT = JotDb.FieldType.Single;
        private const JotDb.FieldType TYPE_PAGE_NUM = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_LINE_NUM = JotDb.FieldType.Integer;
        private const JotDb.FieldType TYPE_REC_STATUS = JotDb.FieldType.Integer;
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with an empty directory and the base file name; the connection string selects the
        /// ACE OLE DB provider, which opens Access .mdb files, and keeps two format placeholders,
        /// {0} and {1}.
        /// </summary>
        public JotDbDfo()
        {
            DbDirectory = "";
            DbFileName = DB_FILE;
            ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}{1};Persist Security Info=False";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns CreateDb's text if it is non-empty, otherwise CreateTable's text; the inserts
        /// run only when both are empty and do not change the returned value.
        /// </summary>
        public string Export(string aFishingYear, string aDirectory, string aDbFile)
        {
            DbDirectory = aDirectory;
            // The year text and aDbFile are joined with nothing between, e.g. "2023" and
            // "PrawnLog.mdb" give "2023PrawnLog.mdb".
            DbFileName = string.Format("{0}{1}", aFishingYear, aDbFile);

            // Order matters: CreateTable runs only when CreateDb returned empty text, and the
            // inserts run only when CreateTable did too.
            string xResult = CreateDb();
            if (xResult.Length == 0)
            {
                xResult = CreateTable();

                if (xResult.Length == 0)
                {
                    // The DataTable is disposed when this block ends; a null result skips every
                    // insert, and Export still returns empty text.
                    using (DataTable xDataTable = new JotDbLogHaul().Get(aFishingYear))
                    {
                        if (xDataTable != null)
                        {
                            // One formatter and one area lookup are created once and shared by all
                            // rows.
                            JotLatLongFormat xLatLongFormatter = new JotLatLongFormat();
                            JotDbMgntArea xMgntArea = new JotDbMgntArea();

                            // Columns are listed alphabetically. xFieldTypes and the values added
                            // per row must follow this exact order, index by index, because the
                            // three lists go to SqlInsert side by side. Adding a column means
                            // inserting it at the same position in all three lists.
                            List<string> xFields = new List<string>(
                                new string[] {
                                    FLD_CFV,
                                    FLD_DAY,
                                    FLD_FIN,
                                    FLD_HOUR,
                                    FLD_LAT_DEG,
                                    FLD_LAT_MIN,
                                    FLD_LINE_NUM,
                                    FLD_LONG_DEG,
                                    FLD_LONG_MIN,
                                    FLD_MAX_DEPTH,
                                    FLD_MIN_DEPTH,
                                    FLD_MONTH,
                                    FLD_NUM_TRAPS,
                                    FLD_NUM_TRAPS_1,
                                    FLD_NUM_TRAPS_2,
                                    FLD_NUM_TRAPS_3,
                                    FLD_NUM_TUNNEL_1,
                                    FLD_NUM_TUNNEL_2,
                                    FLD_NUM_TUNNEL_3,
                                    FLD_OCT_NUM_KPT,
                                    FLD_OCT_NUM_REL,
                                    FLD_OCT_WGT_KPT,
                                    FLD_OCT_WGT_REL,
                                    FLD_PAGE_NUM,
                                    FLD_REC_STATUS,
                                    FLD_REMARKS_CODE,
                                    FLD_SOAK_TIME,
                                    FLD_STAT_AREA,
                                    FLD_SUB_AREA,
                                    FLD_TRAP_TYPE_1,
                                    FLD_TRAP_TYPE_2,
                                    FLD_TRAP_TYPE_3,
                                    FLD_WEIGHT_COONSTRIPE,
                                    FLD_WEIGHT_HUMPBACK,
                                    FLD_WEIGHT_PRAWNS,
                                    FLD_WEIGHT_UNIT,
                                    FLD_WGT_JUM_PR,
                                    FLD_WGT_LG_PR,
                                    FLD_WGT_MED_PR,
                                    FLD_WGT_SJM_PR,
                                    FLD_WGT_XL_PR,
                                    FLD_YEAR
                                }
                            );

                            // Kinds for the 42 columns above, in the same order; e.g. index 5 is
                            // LAT_MIN (Single), index 8 is LONG_MIN (Single), and index 29 is
                            // TRAP_TYPE_1 (String).
                            List<FieldType> xFieldTypes = new List<FieldType>(
                                new FieldType[] {
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Single,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Single,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Single,
                                    FieldType.Single,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.String,
                                    FieldType.String,
                                    FieldType.String,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.String,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer,
                                    FieldType.Integer
                                }
                            );

                            // Reused for every row and cleared at the top of each pass, so it
                            // holds exactly the current haul's 42 values when SqlInsert is called.
                            List<string> xValues = new List<string>();

                            // LINE_NUM is a running counter: the first haul row written gets 1 and
                            // the next gets 2, following the order of the DataTable's rows.
                            int xLineNum = 1;
                            // Each DataRow becomes exactly one Prawn row, built and inserted
                            // before the next row is read.
                            foreach (DataRow xRow in xDataTable.Rows)
                            {
                                xValues.Clear();

                                // A null or DBNull haul date leaves this null, which writes 0 for
                                // day, hour and month.
                                DateTime? xDateTime = null;
                                if (xRow["haul_date"] != null && xRow["haul_date"] != DBNull.Value)
                                {
                                    // The stored date is treated as UTC and shifted into the
                                    // Windows Pacific zone, including daylight saving, so day,
                                    // month and hour are local to that zone;
                                    // FindSystemTimeZoneById throws if the zone id is not present
                                    // on the machine.
                                    xDateTime = TimeZoneInfo.ConvertTimeFromUtc((DateTime)xRow["haul_date"], TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time"));
                                }

                                // Values are added in the same alphabetical order as xFields; this
                                // first one fills CFV from haul_vn and gives empty text when the
                                // value is missing.
                                xValues.Add(AssignField(xRow["haul_vn"], ""));
                                // DAY, like MONTH and HOUR, is written as a plain number in
                                // Pacific local time, with 0 when the date is missing.
                                xValues.Add(xDateTime != null ? ((DateTime)xDateTime).Day.ToString() : "0");
                                xValues.Add(AssignField(xRow["haul_fin"], ""));
                                // Adding 30 minutes rounds to the nearest hour: 13:45 becomes
                                // 14:15 and gives 14, while 13:20 gives 13. Day and month are read
                                // without the shift, so 23:40 on the 5th gives day 5 and hour 0.
                                xValues.Add(xDateTime != null ? ((DateTime)xDateTime).AddMinutes(30).Hour.ToString() : "0");   // pick the middle of haul time
                                // A DBNull position becomes empty text through ToString, and
                                // Degree and Minute return empty text for it; e.g. 49.5 gives
                                // degree 49 and minute 30.
                                xValues.Add(xRow["haul_latitude"] != null ? xLatLongFormatter.Degree(xRow["haul_latitude"].ToString()) : "");
                                xValues.Add(xRow["haul_latitude"] != null ? xLatLongFormatter.Minute(xRow["haul_latitude"].ToString()) : "");
                                xValues.Add((xLineNum++).ToString());
                                // Longitude is split the same way; for -123.25 the degree keeps
                                // the sign (-123) and the minute is positive (15).
                                xValues.Add(xRow["haul_longitude"] != null ? xLatLongFormatter.Degree(xRow["haul_longitude"].ToString()) : "");
                                xValues.Add(xRow["haul_longitude"] != null ? xLatLongFormatter.Minute(xRow["haul_longitude"].ToString()) : "");
                                // Missing numeric values default to 0 through AssignField, whereas
                                // CFV, FIN and YEAR default to empty text.
                                xValues.Add(AssignField(xRow["haul_max_depth"], "0"));
                                xValues.Add(AssignField(xRow["haul_min_depth"], "0"));
                                xValues.Add((xDateTime != null) ? ((DateTime)xDateTime).Month.ToString() : "0");
                                xValues.Add(AssignField(xRow["haul_num_traps"], "0"));
                                xValues.Add(AssignField(xRow["haul_num_traps_1"], "0"));
                                xValues.Add(AssignField(xRow["haul_num_traps_2"], "0"));
                                xValues.Add(AssignField(xRow["haul_num_traps_3"], "0"));
                                xValues.Add(AssignField(xRow["haul_num_tunnel_1"], "0"));
                                xValues.Add(AssignField(xRow["haul_num_tunnel_2"], "0"));
                                xValues.Add(AssignField(xRow["haul_num_tunnel_3"], "0"));
                                xValues.Add(AssignField(xRow["haul_oct_num_kpt"], "0"));
                                xValues.Add(AssignField(xRow["haul_oct_num_rel"], "0"));
                                // Octopus weights go to SINGLE columns; AssignField writes them
                                // with a dot as the decimal point regardless of machine locale.
                                xValues.Add(AssignField(xRow["haul_oct_wgt_kpt"], "0"));
                                xValues.Add(AssignField(xRow["haul_oct_wgt_rel"], "0"));
                                // PAGE_NUM, REC_STATUS and REMARKS_CODE are not read from the haul
                                // row and are always written as 0.
                                xValues.Add("0");
                                xValues.Add("0");
                                xValues.Add("0");
                                xValues.Add(AssignField(xRow["haul_soak_time"], "0"));
                                // STAT_AREA and SUB_AREA both come from the single haul_sub_area
                                // value, which JotDbMgntArea splits into its two parts.
                                xValues.Add(xMgntArea.StatArea(xRow["haul_sub_area"].ToString()));
                                xValues.Add(xMgntArea.SubArea(xRow["haul_sub_area"].ToString()));
                                // Missing trap types default to the two-character text 00, which
                                // fits the TEXT (2) column.
                                xValues.Add(AssignField(xRow["haul_trap_type_1"], "00"));
                                xValues.Add(AssignField(xRow["haul_trap_type_2"], "00"));
                                xValues.Add(AssignField(xRow["haul_trap_type_3"], "00"));
                                xValues.Add(AssignField(xRow["haul_wgt_coonstripe"], "0"));
                                xValues.Add(AssignField(xRow["haul_wgt_humpback"], "0"));
                                xValues.Add(AssignField(xRow["haul_wgt_pr"], "0"));
                                // WEIGHT_UNIT merges the catch and octopus weight units into a
                                // single code through AssignFieldWeight.
                                xValues.Add(AssignFieldWeight(xRow["haul_wgt_unit_catch"], xRow["haul_wgt_unit_octopus"]));
                                xValues.Add(AssignField(xRow["haul_wgt_jum_pr"], "0"));
                                xValues.Add(AssignField(xRow["haul_wgt_lg_pr"], "0"));
                                xValues.Add(AssignField(xRow["haul_wgt_med_pr"], "0"));
                                xValues.Add(AssignField(xRow["haul_wgt_sjm_pr"], "0"));
                                xValues.Add(AssignField(xRow["haul_wgt_xl_pr"], "0"));
                                // YEAR is taken from the row's haul_fishing_year, not from the
                                // aFishingYear argument.
                                xValues.Add(AssignField(xRow["haul_fishing_year"], ""));

                                // One insert per haul row; names, text values and their FieldType
                                // kinds are passed together as parallel lists.
                                SqlInsert(TABLE, xFields, xValues, xFieldTypes);
                            }
                        }
                    }
                }
            }
            return xResult;
        }

        // Fields are as follows...
        // LONG CFV
        // LONG FIN
        // LONG YEAR
        // BYTE MONTH
        // BYTE DAY
        // BYTE HOUR
        // BYTE STAT_AREA
        // BYTE SUB_AREA
        // LONG MIN_DEPTH
        // LONG MAX_DEPTH
        // LONG NUM_TRAPS
        // LONG WEIGHT_PRAWNS
        // LONG WEIGHT_COONSTRIPE
        // LONG WEIGHT_HUMPBACK
        // LONG REMARKS_CODE
        // TEXT(2) TRAP_TYPE_1
        // BYTE NUM_TUNNEL_1
        // LONG NUM_TRAPS_1
        // TEXT(2) TRAP_TYPE_2
        // BYTE NUM_TUNNEL_2
        // LONG NUM_TRAPS_2
        // TEXT(2) TRAP_TYPE_3
        // BYTE NUM_TUNNEL_3
        // LONG NUM_TRAPS_3
        // LONG LAT_DEG
        // SINGLE LAT_MIN
        // LONG LONG_DEG
        // SINGLE LONG_MIN
        // LONG SOAK_TIME
        // TEXT(3) WEIGHT_UNIT
        // LONG WGT_MED_PR
        // LONG WGT_LG_PR
        // LONG WGT_XL_PR
        // LONG WGT_JUM_PR
        // LONG WGT_SJM_PR
        // LONG OCT_NUM_REL
        // SINGLE OCT_WGT_REL
        // LONG OCT_NUM_KPT
        // SINGLE OCT_WGT_KPT
        // LONG PAGE_NUM
        // LONG LINE_NUM
        // BYTE REC_STATUS
        private string CreateTable()
        {
            // Builds column definition text such as "[CFV] LONG, [FIN] LONG, ...", with brackets
            // around each name. The table's column order follows this chain rather than Export's
            // alphabetical list, which names the columns on every insert. The base CreateTable's
            // text is returned unchanged.
            return CreateTable(TABLE, 
                new StringBuilder("[").Append(FLD_CFV).Append("] ").Append(DATA_CFV)
                    .Append(", [").Append(FLD_FIN).Append("] ").Append(DATA_FIN)
                    .Append(", [").Append(FLD_YEAR).Append("] ").Append(DATA_YEAR)
                    .Append(", [").Append(FLD_MONTH).Append("] ").Append(DATA_MONTH)
                    .Append(", [").Append(FLD_DAY).Append("] ").Append(DATA_DAY)
                    .Append(", [").Append(FLD_HOUR).Append("] ").Append(DATA_HOUR)
                    .Append(", [").Append(FLD_STAT_AREA).Append("] ").Append(DATA_STAT_AREA)
                    .Append(", [").Append(FLD_SUB_AREA).Append("] ").Append(DATA_SUB_AREA)
                    .Append(", [").Append(FLD_MIN_DEPTH).Append("] ").Append(DATA_MIN_DEPTH)
                    .Append(", [").Append(FLD_MAX_DEPTH).Append("] ").Append(DATA_MAX_DEPTH)
                    .Append(", [").Append(FLD_NUM_TRAPS).Append("] ").Append(DATA_NUM_TRAPS)
                    .Append(", [").Append(FLD_WEIGHT_PRAWNS).Append("] ").Append(DATA_WEIGHT_PRAWNS)
                    .Append(", [").Append(FLD_WEIGHT_COONSTRIPE).Append("] ").Append(DATA_WEIGHT_COONSTRIPE)
                    .Append(", [").Append(FLD_WEIGHT_HUMPBACK).Append("] ").Append(DATA_WEIGHT_HUMPBACK)
                    .Append(", [").Append(FLD_REMARKS_CODE).Append("] ").Append(DATA_REMARKS_CODE)

                    .Append(", [").Append(FLD_TRAP_TYPE_1).Append("] ").Append(DATA_TRAP_TYPE_1)
                    .Append(", [").Append(FLD_NUM_TUNNEL_1).Append("] ").Append(DATA_NUM_TUNNEL_1)
                    .Append(", [").Append(FLD_NUM_TRAPS_1).Append("] ").Append(DATA_NUM_TRAPS_1)

                    .Append(", [").Append(FLD_TRAP_TYPE_2).Append("] ").Append(DATA_TRAP_TYPE_2)
                    .Append(", [").Append(FLD_NUM_TUNNEL_2).Append("] ").Append(DATA_NUM_TUNNEL_2)
                    .Append(", [").Append(FLD_NUM_TRAPS_2).Append("] ").Append(DATA_NUM_TRAPS_2)

                    .Append(", [").Append(FLD_TRAP_TYPE_3).Append("] ").Append(DATA_TRAP_TYPE_3)
                    .Append(", [").Append(FLD_NUM_TUNNEL_3).Append("] ").Append(DATA_NUM_TUNNEL_3)
                    .Append(", [").Append(FLD_NUM_TRAPS_3).Append("] ").Append(DATA_NUM_TRAPS_3)

                    .Append(", [").Append(FLD_LAT_DEG).Append("] ").Append(DATA_LAT_DEG)
                    .Append(", [").Append(FLD_LAT_MIN).Append("] ").Append(DATA_LAT_MIN)
                    .Append(", [").Append(FLD_LONG_DEG).Append("] ").Append(DATA_LONG_DEG)
                    .Append(", [").Append(FLD_LONG_MIN).Append("] ").Append(DATA_LONG_MIN)
                    .Append(", [").Append(FLD_SOAK_TIME).Append("] ").Append(DATA_SOAK_TIME)
                    .Append(", [").Append(FLD_WEIGHT_UNIT).Append("] ").Append(DATA_WEIGHT_UNIT)
                    .Append(", [").Append(FLD_WGT_MED_PR).Append("] ").Append(DATA_WGT_MED_PR)
                    .Append(", [").Append(FLD_WGT_LG_PR).Append("] ").Append(DATA_WGT_LG_PR)
                    .Append(", [").Append(FLD_WGT_XL_PR).Append("] ").Append(DATA_WGT_XL_PR)
                    .Append(", [").Append(FLD_WGT_JUM_PR).Append("] ").Append(DATA_WGT_JUM_PR)
                    .Append(", [").Append(FLD_WGT_SJM_PR).Append("] ").Append(DATA_WGT_SJM_PR)
                    .Append(", [").Append(FLD_OCT_NUM_REL).Append("] ").Append(DATA_OCT_NUM_REL)
                    .Append(", [").Append(FLD_OCT_WGT_REL).Append("] ").Append(DATA_OCT_WGT_REL)
                    .Append(", [").Append(FLD_OCT_NUM_KPT).Append("] ").Append(DATA_OCT_NUM_KPT)
                    .Append(", [").Append(FLD_OCT_WGT_KPT).Append("] ").Append(DATA_OCT_WGT_KPT)
                    .Append(", [").Append(FLD_PAGE_NUM).Append("] ").Append(DATA_PAGE_NUM)
                    .Append(", [").Append(FLD_LINE_NUM).Append("] ").Append(DATA_LINE_NUM)
                    .Append(", [").Append(FLD_REC_STATUS).Append("] ").Append(DATA_REC_STATUS)
                    .ToString()
                );
        }

        /// <summary>
        /// Converts a cell to text using the invariant culture, so 2.5 is written as 2.5 on any
        /// machine locale. A null cell, or one whose text is empty such as DBNull.Value, yields
        /// aNullValue; e.g. AssignField(DBNull.Value, "0") returns "0".
        /// </summary>
        private string AssignField(object aField, string aNullValue)
        {
            string xValue = aNullValue;
            if (aField != null)
            {
                xValue = Convert.ToString(aField, CultureInfo.InvariantCulture);
                if (xValue.Length == 0)
                {
                    xValue = aNullValue;
                }
            }
            return xValue;
        }

        /// <summary>
        /// Returns the shared unit when both texts match, "UN" when either is null or empty (DBNull
        /// counts as empty), and "MX" when both are present but differ. For example, "KG" and "KG"
        /// give "KG", while "KG" and "LB" give "MX". The comparison is exact and case-sensitive.
        /// </summary>
        private string AssignFieldWeight(object aPrawnWgt, object aOctopusWgt)
        {
            string xWeight = "UN";
            if (aPrawnWgt == null || aOctopusWgt == null)
            {
                xWeight = "UN";
            }
            else if (aPrawnWgt.ToString().Length == 0 || aOctopusWgt.ToString().Length == 0)
            {
                xWeight = "UN";
            }
            else if (aPrawnWgt.ToString() == aOctopusWgt.ToString())
            {
                xWeight = aPrawnWgt.ToString();
            }
            else
            {
                xWeight = "MX";
            }
            return xWeight;
        }
        #endregion
    }
}
