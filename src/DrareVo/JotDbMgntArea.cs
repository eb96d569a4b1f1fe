/*
 * Finds which management sub-area contains a latitude/longitude point using three tables: areas,
 * their polygon vertices, and a map that links each area to its vertices in order. GetSubArea
 * first narrows the candidate areas by bounding box, then tests each candidate polygon by counting
 * ray crossings, and returns the sub-area code of the first match. StatArea and SubArea split such
 * a code at its dash into two numbers.
 */
using System;
using System.Data;
using System.Globalization;

namespace DrareVo
{
    internal class JotDbMgntArea : JotDb
    {
        public const string TABLE_MGNT_AREA = "MgntArea";
        private const string FLD_MGNT_AREA__ID = TABLE_MGNT_AREA + ".id";
        private const string FLD_MGNT_AREA__AREA = TABLE_MGNT_AREA + ".area";
        private const string FLD_MGNT_AREA__SUB_AREA = TABLE_MGNT_AREA + ".subArea";
        private const FieldType TYPE_MGNT_AREA__ID = FieldType.Integer;
        private const FieldType TYPE_MGNT_AREA__AREA = FieldType.Single;
        private const FieldType TYPE_MGNT_AREA_SUB__AREA = FieldType.String;

        private const string TABLE_MGNT_AREA_MAP = "MgntAreaMap";
        private const string FLD_MGNT_AREA_MAP__ID = TABLE_MGNT_AREA_MAP + ".id";
        private const string FLD_MGNT_AREA_MAP__MGNT_AREA_ID = TABLE_MGNT_AREA_MAP + ".mgntAreaId";
        private const string FLD_MGNT_AREA_MAP__POINT_ORDER = TABLE_MGNT_AREA_MAP + ".pointOrder";
        private const string FLD_MGNT_AREA_MAP__MGNT_AREA_POINT_ID = TABLE_MGNT_AREA_MAP + ".mgntAreaPointId";

        private const string TABLE_MGNT_AREA_POINT = "MgntAreaPoint";
        private const string FLD_MGNT_AREA_POINT__ID = TABLE_MGNT_AREA_POINT + ".id";
        private const string FLD_MGNT_AREA_POINT__LATITUDE = TABLE_MGNT_AREA_POINT + ".latitude";
        private const string FLD_MGNT_AREA_POINT__LONGITUDE = TABLE_MGNT_AREA_POINT + ".longitude";

        public JotDbMgntArea()
            : base()
        {
            // This folder and the log database file are the same ones JotDbTable uses, so these
            // tables live in the same file as the log.
            DbDirectory = string.Format("{0}\\DrareVo\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            DbFileName = JotDbLog.DB_LOG_FILE;
        }

        public string GetSubArea(double aLatitude, double aLongitude)
        {
            string ret = "";

            // Candidates are vertices joined to their map rows and grouped per area id, keeping
            // only areas whose vertex bounding box contains the point. The highest area id comes
            // first, so it wins when polygons overlap.
            using (DataTable tab = SqlSelectGroup(
                    TABLE_MGNT_AREA
                    , FLD_MGNT_AREA_MAP__MGNT_AREA_ID
                    , string.Format(
                        "[{0}] inner join [{1}] on {2} = {3}"
                        , TABLE_MGNT_AREA_POINT
                        , TABLE_MGNT_AREA_MAP
                        , FLD_MGNT_AREA_POINT__ID
                        , FLD_MGNT_AREA_MAP__MGNT_AREA_POINT_ID)
                    , FLD_MGNT_AREA_MAP__MGNT_AREA_ID
                    , string.Format(CultureInfo.InvariantCulture,
                        "min({0}) <= {1} and max({0}) >= {1} and min({2}) <= {3} and max({2}) >= {3}"
                        , FLD_MGNT_AREA_POINT__LATITUDE
                        , aLatitude
                        , FLD_MGNT_AREA_POINT__LONGITUDE
                        , aLongitude)
                    , string.Format("{0} desc", FLD_MGNT_AREA_MAP__MGNT_AREA_ID)))
            {
                if (tab != null)
                {
                    foreach (DataRow row in tab.Rows)
                    {
                        string mgtArea = row[0].ToString();
                        bool sub = false;
                        // Loads this area's vertices in pointOrder, so consecutive rows form
                        // polygon edges and the last row closes back to the first.
                        using (DataTable tabCalk = SqlSelectInnerJoin(
                            TABLE_MGNT_AREA
                            , string.Format("{0}, {1}", FLD_MGNT_AREA_POINT__LATITUDE, FLD_MGNT_AREA_POINT__LONGITUDE)
                            , TABLE_MGNT_AREA_POINT
                            , TABLE_MGNT_AREA_MAP
                            , FLD_MGNT_AREA_POINT__ID
                            , FLD_MGNT_AREA_MAP__MGNT_AREA_POINT_ID
                            , string.Format("{0} = {1}", FLD_MGNT_AREA_MAP__MGNT_AREA_ID, mgtArea)
                            , FLD_MGNT_AREA_MAP__POINT_ORDER))
                        {
                            if (tabCalk != null)
                            {
                                // Even-odd ray test: j trails i by one vertex, starting at the
                                // last vertex, so each pass checks the edge from vertex j to
                                // vertex i.
                                for (int i = 0, j = tabCalk.Rows.Count - 1; i < tabCalk.Rows.Count; j = i++)
                                {
                                    // An edge counts only if it straddles the point's latitude,
                                    // which also keeps the divisor nonzero, and if its crossing
                                    // longitude lies beyond the point. For a square with corners
                                    // (0,0), (0,2), (2,2), (2,0) and the point (1,1), only the
                                    // edge at longitude 2 counts: one crossing, so the point is
                                    // inside.
                                    if ((double)tabCalk.Rows[i][0] > aLatitude != (double)tabCalk.Rows[j][0] > aLatitude
                                        && aLongitude < ((double)tabCalk.Rows[j][1] - (double)tabCalk.Rows[i][1])
                                        * (aLatitude - (double)tabCalk.Rows[i][0]) / ((double)tabCalk.Rows[j][0] - (double)tabCalk.Rows[i][0]) + (double)tabCalk.Rows[i][1])
                                    {
                                        // An odd number of crossings leaves sub true, meaning the
                                        // point is inside.
                                        sub = !sub;
                                    }
                                }
                            }
                        }

                        if (sub)
                        {
                            using (DataTable tabArea = SqlSelect(
                                TABLE_MGNT_AREA
                                , new string[] { }
                                , new string[] { FLD_MGNT_AREA__SUB_AREA }
                                , SqlWhere(new string[] { string.Format("{0} = {1}", FLD_MGNT_AREA__ID, mgtArea) }), ""))
                            {
                                if(tabArea != null && tabArea.Rows.Count == 1)
                                {
                                    ret = tabArea.Rows[0][0].ToString();
                                }
                                // Stops at the first containing area even when its sub-area row is
                                // missing, which leaves ret empty.
                                break;
                            }
                        }
                    }
                }
            }
            // Empty when no area contains the point.
            return ret;
        }

        /// <summary>
        /// Returns the number before the dash, reformatted, so "012-3" gives "12". Returns "0" when
        /// the input is empty, has no dash or starts with a dash. A non-numeric prefix makes
        /// int.Parse throw.
        /// </summary>
        public string StatArea(string aSubArea)
        {
            string ret = "0";
            if (aSubArea.Length > 0)
            {
                int idx = aSubArea.IndexOf('-');
                if (idx > 0)
                {
                    ret = int.Parse(aSubArea.Substring(0, idx)).ToString();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the number after the first dash, so "12-03" gives "3", with the same "0" and
        /// exception cases as StatArea.
        /// </summary>
        public string SubArea(string aSubArea)
        {
            string ret = "0";
            if (aSubArea.Length > 0)
            {
                int idx = aSubArea.IndexOf('-');
                if (idx > 0)
                {
                    ret = int.Parse(aSubArea.Substring(idx+1)).ToString();
                }
            }
            return ret;
        }
    }
}
