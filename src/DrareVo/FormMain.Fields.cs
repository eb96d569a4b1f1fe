/*
 * Gathers the fixed text and shared state of the main form: confirmation prompts, error and status
 * messages, lowercase key strings, a display date format, and the objects for the database tables,
 * the satellite unit, five log grids, the Set/Haul switch, dump logging, geofence, speech output
 * and a clock. FormMain is partial, so these fields are members of one class and every other file
 * of it sees them. No field gets a value here, so each reference stays null and each bool false
 * until other code assigns it.
 */
using System.Windows.Forms;
using System.Speech.Synthesis;

namespace DrareVo
{
    public partial class FormMain
    {
        #region Constants

        /// <summary>
        /// Prompts holding {0} and {1} must go through string.Format with two arguments, or the
        /// placeholders show as typed.
        /// </summary>
        private const string CONFIRM_SET = "Send Set string?";
        private const string CONFIRM_HAUL = "Send Haul string?";
        private const string CONFIRM_CLEAR_SET = "Clear the Set assigned to Haul string {0} of {1}?";
        private const string COMFIRM_DELETE_HAUL = "Delete Haul string {0} of {1}?";
        private const string COMFIRM_DELETE_SET = "Delete Set string {0} of {1}?";
        private const string COMFIRM_DELETE_NOTICE = "Delete the notice of {0}?";

        private const string ERROR_DB_NOT_FILE = "Database file not found";
        private const string ERROR_DB_VERSION = "Wrong database version";

        /// <summary>
        /// Only MSG_SATELLITE_MANUAL_STRING_SEND takes arguments, three of them ({0}, {1}, {2});
        /// the other messages are shown as they are.
        /// </summary>
        private const string MSG_BACKUP_TITLE = "Select the drive or folder where the backup file will be saved.";
        private const string MSG_BACKUP_DB_COPYING = "Copying database, please wait...";
        private const string MSG_BACKUP_DONE = "Backup done.";
        private const string MSG_BACKUP_FAILED = "Backup failed";
        private const string MSG_BACKUP_DB_MISSING = "Backup failed, database file not found.";
        private const string MSG_NOTICE_CHECKING = "Checking for new notice, please wait...";
        private const string MSG_NOTICE_FINISH = "Check for new notice done.";
        private const string MSG_NOTICE_REMOVE = "Notice removed.";
        private const string MSG_NOTICE_REMOVE_NONE = "No notice to remove.";
        private const string MSG_SATELLITE_FIRMWARE_VERSION = "Getting satellite unit version, please wait...";
        private const string MSG_SATELLITE_FIRMWARE_VERSION_UPATED = "Satellite unit version updated.";
        private const string MSG_SATELLITE_GPS_FAILED = "Failed to get the GPS position. Check satellite unit is on, connected and has a clear view of the sky.";
        private const string MSG_SATELLITE_GPS_GET = "Getting GPS position, please wait...";
        private const string MSG_SATELLITE_GPS_UPDATED = "GPS position updated.";
        private const string MSG_SATELLITE_MANUAL_STRING_SEND = "Sending {0} string {1} of {2} by satellite.";
        private const string MSG_SATELLITE_SAMPLE_INVALID = "Invalid authorization code.";
        private const string MSG_SATELLITE_SAMPLE_REQUIRED = "Authorization code required.";
        private const string MSG_SATELLITE_SAMPLE_SENT = "Sample position sent.";
        private const string MSG_SATELLITE_STATUS_GET = "Getting satellite unit status, please wait...";
        private const string MSG_SATELLITE_STATUS_UPDATED = "Satellite unit status updated.";
        private const string MSG_UNAVAILABLE = "Unavailable";

        /// <summary>
        /// Each key's value is its constant name lowercased, except SATELLITE_STATUS, whose value
        /// ends in _satellite, so search by the string and not by the name.
        /// </summary>
        private const string SATELLITE_STATUS_POWER = "satellite_status_power";
        private const string SATELLITE_STATUS_GPS = "satellite_status_gps";
        private const string SATELLITE_STATUS = "satellite_status_satellite";
        private const string SATELLITE_GPS_DATE = "satellite_gps_date";
        private const string SATELLITE_GPS_LATITUDE = "satellite_gps_latitude";
        private const string SATELLITE_GPS_LONGITUDE = "satellite_gps_longitude";
        private const string SATELLITE_GPS_SATELLITE_COUNT = "satellite_gps_satellite_count";
        private const string SATELLITE_GPS_SUB_AREA = "satellite_gps_sub_area";
        private const string SATELLITE_GPS_GEOFENCE = "satellite_gps_geofence";
        private const string SATELLITE_SAMPLE_AUTHORIZATION = "satellite_sample_authorization";
        private const string SATELLITE_SAMPLE_DATE = "satellite_sample_date";
        private const string SATELLITE_SAMPLE_LATITUDE = "satellite_sample_latitude";
        private const string SATELLITE_SAMPLE_LONGITUDE = "satellite_sample_longitude";
        private const string SATELLITE_SAMPLE_SUB_AREA = "satellite_sample_sub_area";
        private const string SATELLITE_VERSION_MODEL = "satellite_version_model";
        private const string SATELLITE_VERSION_MAJOR = "satellite_version_major";
        private const string SATELLITE_VERSION_MINOR = "satellite_version_minor";
        private const string SATELLITE_VERSION_INTERNAL = "satellite_version_internal";

        /// <summary>
        /// Abbreviated month, two-digit day, four-digit year and 24-hour hours:minutes with no
        /// seconds. This differs from JotFormAddString's own format, which adds seconds and AM/PM.
        /// </summary>
        private const string DATE_FORMAT = "MMM-dd-yyyy HH:mm";
        private const string NO_FISHING_YEAR = ""; // no year: the Set and Haul Get show every record

        #endregion

        #region Fields

        private JotDbLog jotDbLog;
        private JotDbLogDefault jotDbLogDefault;
        /// <summary>
        /// JotDbLogDefault.GetFishingYears takes the Set and Haul objects by ref, which needs a
        /// variable, so these fields can be passed to it directly.
        /// </summary>
        private JotDbLogHaul jotDbLogHaul;
        private JotDbLogSet jotDbLogSet;
        private JotDbMgntArea jotDbMgntArea;
        private JotDbNotice jotDbNotice;
        private JotDbVersion jotDbVersion;
        private JotDbTableTrap jotDbTableTrap;
        private JotItrac iTrac;
        private JotGridLogs gridDefault;
        private JotGridLogs gridHaulString;
        private JotGridLogs gridSetString;
        private JotGridLogs gridTableTrap;
        private JotGridLogs gridSatellite;
        private TabPage tabPageEntered; // Mono raises a page's Enter again as focus moves inside it, Windows only as it comes in
        /// <summary>
        /// JotDelcom skips every LED call when no switch was found, so callers need no device check
        /// of their own.
        /// </summary>
        private JotDelcom setHaulSwitch;
        private JotDump jotDump;
        private JotGeofence jotGeofence;
        private SpeechSynthesizer speechSynthesizer;
        /// <summary>
        /// The name is fully qualified because System.Windows.Forms, imported above, also has a
        /// Timer. This timer raises Elapsed on a thread-pool thread unless its SynchronizingObject
        /// is set, so its handler must not touch form controls directly.
        /// </summary>
        private System.Timers.Timer clock;
        private StringType stringGpsRetrieve;
        private bool stringGpsConfirm;
        private bool tabControlHaulInitializeDisplay;

        #endregion
    }
}
