/*
 * Adds a Set or Haul string by hand. The degree and minute pickers become decimal degrees, and the
 * position must yield a sub-area. The picked local time is converted to UTC through the stored
 * time zone, and the string number is one more than GetLastString returns for that date. The row
 * goes into the Haul or Set log, and the default fishing year becomes its UTC year. Call the three
 * Set… methods before showing the form, because Load and the add buttons use those objects. Read
 * StringType and the other result properties after the form closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>This class adds a Set or Haul string entered by hand</summary>
    public partial class JotFormAddString : Form
    {
        #region Constants
        private const string MSG_SUB_AREA = "The latitude longitude position is not in a sub-area, revise the position and try again.";
        private const string DATE_FORMAT = "MMM-dd-yyyy hh:mm:ss tt";
        /// <summary>
        /// Seven decimals, so 48.5 is stored as "48.5000000". ToString uses the current culture, so
        /// the decimal separator follows it.
        /// </summary>
        private const string LAT_LONG_FORMAT = "0.0000000";
        #endregion

        private JotDbLogDefault jotDbLogDefault;
        private JotDbLogHaul jotDbLogHaul;
        private JotDbLogSet jotDbLogSet;

        /// <summary>The string added, None when nothing was added</summary>
        public FormMain.StringType StringType { get; private set; }
        public DateTime UtcDate { get; private set; }
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public int StringNumber { get; private set; }

        public JotFormAddString()
        {
            InitializeComponent();
            // StringType stays None unless an insert happens, so closing without adding reports
            // nothing added.
            StringType = FormMain.StringType.None;
        }

        #region methods

        public JotFormAddString SetJotDbLogDefault(JotDbLogDefault aJotDbLogDefault)
        {
            jotDbLogDefault = aJotDbLogDefault;
            return this;
        }

        public JotFormAddString SetJotDbLogHaul(JotDbLogHaul aJotDbLogHaul)
        {
            jotDbLogHaul = aJotDbLogHaul;
            return this;
        }

        public JotFormAddString SetJotDbLogSet(JotDbLogSet aJotDbLogSet)
        {
            jotDbLogSet = aJotDbLogSet;
            return this;
        }

        private void JotFormAddString_Load(object sender, EventArgs e)
        {
            // Shows the current time in the same stored zone that addString converts back from.
            dateTimePickerDate.Value = jotDbLogDefault.GetTimeZoneDate(DateTime.UtcNow);
        }

        private void buttonAddSet_Click(object sender, EventArgs e)
        {
            addString(FormMain.StringType.Set);
        }

        private void buttonAddHaul_Click(object sender, EventArgs e)
        {
            addString(FormMain.StringType.Haul);
        }

        private void addString(FormMain.StringType aStringType)
        {
            JotLatLongFormat latLongFormat = new JotLatLongFormat();
            double latitude = latLongFormat.ToDegree((double)numericUpDownLatitudeDegree.Value, (double)numericUpDownLatitudeMinute.Value);
            double longitude = latLongFormat.ToDegree((double)numericUpDownLongitudeDegree.Value, (double)numericUpDownLongitudeMinute.Value);
            string subArea = new JotDbMgntArea().GetSubArea(latitude, longitude);
            // An empty sub-area stops the add: the message is shown, nothing is saved and the form
            // stays open.
            if (subArea.Length == 0)
            {
                labelMessage.Text = MSG_SUB_AREA;
                return;
            }

            // Kind is forced to Unspecified because ConvertTimeToUtc throws when a Local or Utc
            // value does not match the source zone. A time that falls in the zone's skipped hour
            // still throws ArgumentException.
            DateTime utcDate = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(dateTimePickerDate.Value, DateTimeKind.Unspecified),
                TimeZoneInfo.FindSystemTimeZoneById(jotDbLogDefault.Get(JotDbLogDefault.FLD_TIME_ZONE)));
            if (aStringType == FormMain.StringType.Haul)
            {
                // The fishing year is the UTC year, so a local late-evening entry on a year's last
                // day can land in the next year.
                StringNumber = jotDbLogHaul.GetLastString(utcDate) + 1;
                jotDbLogHaul.Insert(utcDate.ToString(DATE_FORMAT), StringNumber.ToString(), latitude.ToString(LAT_LONG_FORMAT), longitude.ToString(LAT_LONG_FORMAT),
                    subArea, utcDate.Year.ToString(), JotDbLog.RECORD_TYPE_MANUAL);
            }
            else
            {
                StringNumber = jotDbLogSet.GetLastString(utcDate) + 1;
                jotDbLogSet.Insert(
                    new List<string>() { JotDbLogSet.FLD_DATE, JotDbLogSet.FLD_LATITUDE, JotDbLogSet.FLD_LONGITUDE, JotDbLogSet.FLD_STRING,
                        JotDbLogSet.FLD_SUB_AREA, JotDbLogSet.FLD_FISHING_YEAR, JotDbLogSet.FLD_RECORD_TYPE },
                    new List<string>() { utcDate.ToString(DATE_FORMAT), latitude.ToString(LAT_LONG_FORMAT), longitude.ToString(LAT_LONG_FORMAT), StringNumber.ToString(),
                        subArea, utcDate.Year.ToString(), JotDbLog.RECORD_TYPE_MANUAL },
                    new List<JotDb.FieldType>() { JotDbLogSet.TYPE_DATE, JotDbLogSet.TYPE_LATITUDE, JotDbLogSet.TYPE_LONGITUDE, JotDbLogSet.TYPE_STRING,
                        JotDbLogSet.TYPE_SUB_AREA, JotDbLogSet.TYPE_FISHING_YEAR, JotDbLogSet.TYPE_RECORD_TYPE });
            }

            // Runs after the insert, so the default fishing year points at the year just written
            // to.
            jotDbLogDefault.Update(JotDbLogDefault.FLD_FISHING_YEAR, utcDate.Year.ToString());
            // The result properties are set only on success, just before Close.
            StringType = aStringType;
            UtcDate = utcDate;
            Latitude = latitude;
            Longitude = longitude;
            Close();
        }

        #endregion
    }
}
