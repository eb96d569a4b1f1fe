/*
 * Each test starts from TestDb.Fresh and seeds rows through the JotDb classes, building iTrac GPS
 * packets with Gps. It then checks either the rows those classes read back or what FormMain shows
 * after TestForm.Show. Form handlers, such as the assign drop or the Setting page's time zone
 * command, are raised by name with Call, and named members of the form are reached with Get. This
 * lets the tests follow the paths a user's click would take. Every test that shows a form closes
 * it at its end, and the tests run one at a time because they share one database file.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrareVo;
using JotEventArgs;
using Mono.Data.Sqlite;
using Xunit;
using static TestForm;

// The log database jobs (issue 3) through FormMain and the JotDb classes, each on a fresh database.
public class DbTests
{
    // A GPS position as the iTrac unit reports it.
    private static JotItrac.PacketReceivedGpsPosition Gps(int aDay, int aHour, int aMinute, double aLatitude = 49.6, double aLongitude = -123.2, int aYear = 2024)
    {
        // Fills the packet field by field by name, public or not, so values[i] must line up with
        // fields[i]. The month is fixed at 5 (May). The hour and minute are UTC, as the Pacific
        // display checks below show: 15:10 is displayed as 08:10.
        JotItrac.PacketReceivedGpsPosition gps = new JotItrac.PacketReceivedGpsPosition();
        // Year, latitude and longitude go in as BitConverter byte arrays, in the machine's byte
        // order. Positions are whole units of 1e-7 degree: 49.6 becomes 496000000 and -123.2
        // becomes -1232000000, both within int range.
        object[] values = { BitConverter.GetBytes(aYear), (byte)5, (byte)aDay, (byte)aHour, (byte)aMinute,
            BitConverter.GetBytes((int)Math.Round(aLatitude * 1e7)), BitConverter.GetBytes((int)Math.Round(aLongitude * 1e7)) };
        string[] fields = { "year", "month", "day", "hour", "minute", "latitude", "longitude" };
        for (int i = 0; i < fields.Length; i++) gps.GetType().GetField(fields[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(gps, values[i]);
        return gps;
    }

    /// <summary>
    /// The grid is named by the column's first seven characters, so grid_02_haul_date lives in
    /// grid_02. FormattedValue gives the first row's text as displayed rather than the stored
    /// value.
    /// </summary>
    private static string Shown(FormMain aForm, string aColumn)
    {
        return Get<JotGridLog>(aForm, aColumn.Substring(0, 7)).Rows[0].Cells[aColumn].FormattedValue.ToString();
    }

    [Fact]
    public void StartWritesDefaultsAndRefusesWrongVersion()
    {
        // Fresh returns the database file path, which is used below to open the file directly.
        string file = TestDb.Fresh();
        FormMain form = Show();
        Assert.DoesNotContain("Wrong database version", form.Text);
        // Opening FormMain on a fresh database leaves exactly one defaults row, which Single
        // checks.
        DataRow row = new JotDbLogDefault().Get().Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { "Pacific Standard Time", "Degrees Minutes", "LB", "LB" }, new[] { "time_zone", "lat_long_format", "weight_unit_catch", "weight_unit_octopus" }.Select(f => row["default_" + f]));
        Close(form);

        // The version is changed straight through SQLite, outside the JotDb classes, so the next
        // Show meets a version it refuses and marks the title.
        SqliteConnection connection = new SqliteConnection("Data Source=" + file);
        connection.Open();
        new SqliteCommand("update [Version] set [version] = '2'", connection).ExecuteNonQuery();
        connection.Close();
        form = Show();
        Assert.EndsWith("- Wrong database version", form.Text);
        Close(form);
    }

    [Fact]
    public void LogShowsChosenYearInTheSettingsTimeZoneAndFormat()
    {
        TestDb.Fresh();
        // Two 2023 strings and two 2024 strings are inserted. The year list must offer both years
        // and select 2024, and the Set and Haul grids together must show only the two 2024 rows.
        new JotDbLogSet().Insert(Gps(1, 15, 0, aYear: 2023));
        new JotDbLogHaul().Insert(Gps(2, 15, 0, aYear: 2023));
        new JotDbLogSet().Insert(Gps(1, 15, 0));
        new JotDbLogHaul().Insert(Gps(2, 15, 10));
        FormMain form = Show();
        ToolStripComboBox years = Get<ToolStripComboBox>(form, "menuComboBoxFishingYear");
        Assert.Equal(new object[] { "2023", "2024" }, years.Items.Cast<object>());
        Assert.Equal("2024", years.SelectedItem);
        Assert.Equal(2, Get<JotGridLog>(form, "grid_01").Rows.Count + Get<JotGridLog>(form, "grid_02").Rows.Count);
        // The haul at 15:10 UTC on May 2 is 08:10 in Pacific daylight time (UTC-7). Latitude 49.6
        // is 49 degrees and 0.6 × 60 = 36.000 minutes.
        Assert.Equal("May  02   08:10", Shown(form, "grid_02_haul_date"));
        Assert.Equal("49° 36.000'", Shown(form, "grid_02_haul_latitude"));

        // Setting page: a new time zone or lat/long format redisplays the log
        JotDbLogDefault jotDbLogDefault = Get<JotDbLogDefault>(form, "jotDbLogDefault");
        // After the defaults change, the Setting page's TimeZone command is raised by hand.
        // Toronto is UTC-4 in May, so 15:10 UTC reads 11:10, and decimal degrees show seven
        // places.
        jotDbLogDefault.Update("default_time_zone", "America/Toronto");
        jotDbLogDefault.Update("default_lat_long_format", JotLatLongFormat.FORMAT_DEC_DEG);
        Call(form, "tabPageDefault_CmdTimeZone", JotGridLog.Command.TimeZone, null);
        Assert.Equal("May  02   11:10", Shown(form, "grid_02_haul_date"));
        Assert.Equal("49.6000000°", Shown(form, "grid_02_haul_latitude"));
        Close(form);
    }

    [Fact]
    public void SettingPageSavesTypedDefaultsAndFillsItsLists()
    {
        TestDb.Fresh();
        FormMain form = Show();
        Get<TabControl>(form, "tabControlLog").SelectedTab = Get<TabPage>(form, "tabPageSetup");
        // Edit returns the cell's error text, which is empty when the value was accepted. A
        // minimum depth of 90 is refused against the maximum of 80 just saved.
        Assert.Equal("", Edit(form, "grid_09_default_max_depth", "80"));
        Assert.Contains("minimum depth cannot be greater", Edit(form, "grid_09_default_min_depth", "90"));
        Assert.Equal("", Edit(form, "grid_09_default_soak_time", "36"));
        // The refusal stays on the minimum-depth cell after another cell is edited.
        Assert.Contains("minimum depth cannot be greater", Get<JotGridLog>(form, "grid_09").Rows[0].Cells["grid_09_default_min_depth"].ErrorText);
        JotDbLogDefault jotDbLogDefault = Get<JotDbLogDefault>(form, "jotDbLogDefault");
        jotDbLogDefault.Update("default_trap_type_1", "02");
        jotDbLogDefault.Update("default_weight_unit_catch", "");
        // Read back, the accepted numbers are stored as integers, the refused minimum depth stays
        // null, and the empty weight unit is stored as DBNull rather than as an empty string.
        DataRow row = jotDbLogDefault.Get().Rows[0];
        Assert.Equal(new object[] { 36, 80, DBNull.Value, "02", DBNull.Value }, new[] { "soak_time", "max_depth", "min_depth", "trap_type_1", "weight_unit_catch" }.Select(f => row["default_" + f]));

        // As in Shown, the first seven characters of the column name pick the grid.
        Func<string, DataGridViewComboBoxColumn> combo = c => (DataGridViewComboBoxColumn)Get<JotGridLog>(form, c.Substring(0, 7)).Columns[c];
        Assert.Contains("Pacific Standard Time", combo("grid_08_default_time_zone").Items.Cast<string>());
        // The combo lists keep the table's order: weight units LB then KG, and trap codes 01 to
        // 03.
        Assert.Equal(new[] { "LB", "KG" }, ((DataTable)combo("grid_08_default_weight_unit_catch").DataSource).Rows.Cast<DataRow>().Select(r => r["unit_code"]));
        Assert.Equal(new[] { "01", "02", "03" }, ((DataTable)combo("grid_10_default_trap_type_1").DataSource).Rows.Cast<DataRow>().Select(r => r["trap_code"]));
        Assert.Equal(3, Get<JotGridLog>(form, "grid_13").Rows.Count);
        Close(form);
    }

    [Fact]
    public void EditedLogCellsAreSavedWithTheGridChecks()
    {
        TestDb.Fresh();
        new JotDbLogHaul().Insert(Gps(2, 15, 10));
        FormMain form = Show();
        // The haul grid applies the same depth check as the Setting page and refuses 1.x as a
        // decimal. Only the accepted edits reach the database.
        Assert.Equal("", Edit(form, "grid_02_haul_max_depth", "80"));
        Assert.Contains("minimum depth cannot be greater", Edit(form, "grid_02_haul_min_depth", "90"));
        Assert.Contains("invalid decimal number", Edit(form, "grid_05_haul_oct_wgt_kpt", "1.x"));
        Assert.Equal("", Edit(form, "grid_03_haul_remark", "it's #3"));
        // The refused minimum depth and weight stay null, while the remark keeps its apostrophe
        // and # unchanged.
        DataRow row = new JotDbLogHaul().Get("2024").Rows[0];
        Assert.Equal(new object[] { 80, DBNull.Value, DBNull.Value, "it's #3" }, new[] { "max_depth", "min_depth", "oct_wgt_kpt", "remark" }.Select(f => row["haul_" + f]));
        Close(form);
    }

    [Fact]
    public void AssignClearAndDeleteStrings()
    {
        TestDb.Fresh();
        JotDbLogSet jotDbLogSet = new JotDbLogSet();
        JotDbLogHaul jotDbLogHaul = new JotDbLogHaul();
        jotDbLogSet.Insert(Gps(1, 14, 0));
        FormMain form = Show();
        // The default soak time is set once the form is open, so it is in place when the haul is
        // cleared below.
        Get<JotDbLogDefault>(form, "jotDbLogDefault").Update("default_soak_time", "24");
        // This haul lies at 49.45, -123.3, away from the set's position.
        jotDbLogHaul.Insert(Gps(2, 15, 10, 49.45, -123.3));
        // Get with an empty year returns the single inserted row of each table here.
        string setId = jotDbLogSet.Get("").Rows[0]["set_id"].ToString();
        string haulId = jotDbLogHaul.Get("").Rows[0]["haul_id"].ToString();

        // the drop of a Set row on a Haul row
        Call(form, "gridHaul_CmdAssignSet", JotGridLog.Command.AssignSet, new CmdEventArgs(new AssignSet(setId, haulId)));
        // The status shows both strings in Pacific time: the set at 14:00 UTC is 07:00 on May 1,
        // and the haul at 15:10 UTC is 08:10 on May 2.
        Assert.Equal("Set string 1, May-01-2024 07:00 assigned to haul string 1, May-02-2024 08:10", Status(form));
        DataRow haul = jotDbLogHaul.Get("").Rows[0];
        // Assigning copies the set's id, string number, UTC date and latitude (as text with seven
        // decimals) into the haul. The 25 hours 10 minutes between set and haul are kept as a soak
        // time of 25, and the set is marked assigned.
        Assert.Equal(new object[] { int.Parse(setId), 1, new DateTime(2024, 5, 1, 14, 0, 0), "49.6000000", 25 }, new[] { "set_id", "set_string", "set_date", "set_latitude", "soak_time" }.Select(f => haul["haul_" + f]));
        Assert.True((bool)jotDbLogSet.Get("").Rows[0]["set_assigned"]);

        // Clear Set, then what the Delete buttons call
        jotDbLogHaul.ClearSetString(haulId, ref jotDbLogSet);
        // Clearing takes the set's fields off the haul and puts the soak time back to the default
        // of 24. Through the ref set table, it also marks the set unassigned again.
        haul = jotDbLogHaul.Get("").Rows[0];
        Assert.Equal(new object[] { DBNull.Value, DBNull.Value, 24 }, new[] { "set_id", "set_date", "soak_time" }.Select(f => haul["haul_" + f]));
        Assert.False((bool)jotDbLogSet.Get("").Rows[0]["set_assigned"]);
        // Delete takes the key column name and the integer id; afterwards neither table has rows.
        jotDbLogHaul.Delete("haul_id", int.Parse(haulId));
        jotDbLogSet.Delete("set_id", int.Parse(setId));
        Assert.Equal(0, jotDbLogHaul.Get("").Rows.Count + jotDbLogSet.Get("").Rows.Count);
        Close(form);
    }

    [Fact]
    public void ExportWritesOneDfoRowPerHaulOfTheYear()
    {
        // dir is the folder of the fresh database, ending in a slash.
        string dir = Path.GetDirectoryName(TestDb.Fresh()) + "/";
        // No FormMain is opened here, so the defaults row is created directly.
        new JotDbLogDefault().Create();
        JotDbLogHaul jotDbLogHaul = new JotDbLogHaul();
        // Two 2024 hauls at different positions and one 2023 haul, which the 2024 export must
        // leave out.
        jotDbLogHaul.Insert(Gps(2, 15, 10, 49.5, -123.25));
        jotDbLogHaul.Insert(Gps(3, 15, 10));
        jotDbLogHaul.Insert(Gps(3, 15, 10, aYear: 2023));
        DataTable hauls = jotDbLogHaul.Get("2024");
        // One 2024 haul gets KG as its octopus weight unit and the other an empty one, which gives
        // two different WEIGHT_UNIT codes in the export.
        jotDbLogHaul.Update("haul_wgt_unit_octopus", "KG", hauls.Rows[0]["haul_id"].ToString());
        jotDbLogHaul.Update("haul_wgt_unit_octopus", "", hauls.Rows[1]["haul_id"].ToString());

        JotDbDfo jotDbDfo = new JotDbDfo();
        Assert.Equal("", jotDbDfo.Export("2024", dir, JotDbDfo.DB_FILE));
        jotDbDfo.Dispose();
        // Dispose closes the exporter's connection, whose state is read through the State getter
        // by name.
        Assert.Equal(ConnectionState.Closed, Call(Get<object>(jotDbDfo, "connection"), "get_State"));
        DataTable prawn = new DataTable();
        // The year file 2024PrawnLog.mdb is read back with the SQLite adapter, ordered by DAY so
        // that the May 2 row comes first.
        new SqliteDataAdapter("select * from [Prawn] order by [DAY]", "Data Source=" + dir + "2024PrawnLog.mdb").Fill(prawn);
        Assert.Equal(2, prawn.Rows.Count);
        // The May 2 haul at 15:10 UTC is hour 8 Pacific. 49.5 is 49 degrees 30 minutes, -123.25 is
        // -123 degrees 15 minutes, and the position lies in sub-area 28-2.
        Assert.Equal(new[] { "2024", "5", "2", "8", "49", "30", "-123", "15", "28", "2", "UN" },
            new[] { "YEAR", "MONTH", "DAY", "HOUR", "LAT_DEG", "LAT_MIN", "LONG_DEG", "LONG_MIN", "STAT_AREA", "SUB_AREA", "WEIGHT_UNIT" }.Select(f => prawn.Rows[0][f].ToString()));
        // The May 3 haul, at the default position 49.6, -123.2, falls in 28-1.
        Assert.Equal(new[] { "28", "1", "MX" }, new[] { "STAT_AREA", "SUB_AREA", "WEIGHT_UNIT" }.Select(f => prawn.Rows[1][f].ToString()));
    }

    [Fact]
    public void BackupCopiesTheDatabaseIntoTheChosenFolder()
    {
        string db = TestDb.Fresh();
        // The backup target is a new folder beside the database file.
        string folder = Directory.CreateDirectory(db + ".backup").FullName;
        FormMain form = TestForm.Show();
        Answer<Form>(d =>  // the folder chosen in Browse For Folder (Mono's dialog), then OK
        {
            // Mono's folder dialog is reached through its TreeView, whose parentDialog field leads
            // back to the FolderBrowserDialog, so SelectedPath can be set before OK is clicked.
            Get<FolderBrowserDialog>(d.Controls.OfType<TreeView>().Single(), "parentDialog").SelectedPath = folder;
            ((Button)d.AcceptButton).PerformClick();
        });
        // The answer above is registered before the handler runs, because the handler waits on the
        // dialog.
        Call(form, "menuFileBackup_Click", null, EventArgs.Empty);
        TestForm.Close(form);
        // The status text can still be read after the form is closed.
        Assert.Equal(Const("MSG_BACKUP_DONE"), Status(form));
        // The copy is compared byte for byte with the database file.
        Assert.Equal(File.ReadAllBytes(db), File.ReadAllBytes(Path.Combine(folder, "Prawn.1.accdb")));
    }

    [Fact]
    public void NoticesShownOnceByDateAndRemoved()
    {
        TestDb.Fresh();
        JotDbNotice jotDbNotice = new JotDbNotice();
        // The same date and text inserted twice give a single dates row.
        for (int i = 0; i < 2; i++) jotDbNotice.Insert("May-03-2024 10:00:00 AM", "Area 28-1 closed");
        DataRow date = jotDbNotice.GetDates().Rows.Cast<DataRow>().Single();
        // The stored date is shown as May 03 2024 10:00 AM, without dashes or seconds.
        Assert.Equal("May 03 2024 10:00 AM", date["notice_date"]);
        Assert.Equal("Area 28-1 closed", jotDbNotice.GetNotice((int)date["notice_id"]));
        Assert.StartsWith("Disclaimer: The closure notices are provided in good faith", jotDbNotice.GetDisclaimer());

        // the Notice page: the older notice picked from the list, then read
        jotDbNotice.Insert("May-01-2024 10:00:00 AM", "Area 28-2 closed");
        // With the older May 1 notice added, the date list holds May 3 first and May 1 at index 1.
        FormMain form = Show();
        Get<TabControl>(form, "tabControlLog").SelectedTab = Get<TabPage>(form, "tabPageNotice");
        ComboBox dates = Get<ComboBox>(form, "tabPageNotice_comboBoxDate");
        // Focus goes into the date list before the choice and into the notice box after it, in the
        // order a user's clicks would give, before the text is read.
        dates.Focus();
        dates.SelectedIndex = 1;
        Get<RichTextBox>(form, "tabPgaeNotice_textNotice").Focus();
        Assert.Equal("Area 28-2 closed", Get<RichTextBox>(form, "tabPgaeNotice_textNotice").Text);
        Close(form);

        // Deleting by id removes the May 3 notice, which leaves one date.
        jotDbNotice.DeleteNoticeId((int)date["notice_id"]);
        Assert.Equal(1, jotDbNotice.GetDates().Rows.Count);
        jotDbNotice.Insert("", "Area 29-1 closed");  // a notice without a date is kept
        Assert.Equal(2, jotDbNotice.GetDates().Rows.Count);
    }

    [Fact]
    public void StringsAreNumberedPerDayInTheDefaultTimeZone()
    {
        TestDb.Fresh();
        JotDbLogSet jotDbLogSet = new JotDbLogSet();
        JotDbLogHaul jotDbLogHaul = new JotDbLogHaul();
        // May 2 06:30 and 06:50 UTC are May 1 in Vancouver, 07:10 UTC is May 2
        int[] minutes = { 30, 50, 70 };
        // Minutes 30, 50 and 70 become 06:30, 06:50 and 07:10 UTC. At UTC-7 the first two are
        // 23:30 and 23:50 on May 1 and the third is 00:10 on May 2, so Insert returns string
        // numbers 1, 2, 1.
        Assert.Equal(new[] { 1, 2, 1 }, minutes.Select(m => jotDbLogSet.Insert(Gps(2, 6 + m / 60, m % 60))).ToArray());
        // Hauls are numbered apart from sets and give the same 1, 2, 1.
        Assert.Equal(new[] { 1, 2, 1 }, minutes.Select(m => jotDbLogHaul.Insert(Gps(2, 6 + m / 60, m % 60))).ToArray());
    }

    [Fact]
    public void SubAreaIsThePolygonHoldingThePosition()
    {
        TestDb.Fresh();
        JotDbMgntArea jotDbMgntArea = new JotDbMgntArea();
        Assert.Equal("28-1", jotDbMgntArea.GetSubArea(49.6, -123.2));
        Assert.Equal("28-2", jotDbMgntArea.GetSubArea(49.45, -123.3));
        Assert.Equal("", jotDbMgntArea.GetSubArea(49.54, -123.44)); // in 28-2's box, outside its slanted side
        Assert.Equal("", jotDbMgntArea.GetSubArea(48.0, -123.0));
        // The lookup is repeated under a culture with a decimal comma. The old culture is restored
        // in finally so that a failing assert cannot leave it set for later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");  // a decimal comma
        try { Assert.Equal("28-2", jotDbMgntArea.GetSubArea(49.45, -123.3)); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }

    [Fact]
    public void AssignRefusesUsedSetLaterSetAndAssignedHaul()
    {
        TestDb.Fresh();
        JotDbLogSet jotDbLogSet = new JotDbLogSet();
        JotDbLogHaul jotDbLogHaul = new JotDbLogHaul();
        JotDbLogDefault jotDbLogDefault = new JotDbLogDefault();
        // Created directly because no FormMain is opened here; AssignSetString is handed the
        // defaults table.
        jotDbLogDefault.Create();
        jotDbLogSet.Insert(Gps(1, 14, 0));
        jotDbLogSet.Insert(Gps(3, 14, 0));
        jotDbLogHaul.Insert(Gps(2, 15, 0));
        jotDbLogHaul.Insert(Gps(2, 16, 0));
        // Latest first, so sets[0] is the May 3 set and sets[1] the May 1 set.
        string[] sets = jotDbLogSet.Get("").Rows.Cast<DataRow>().Select(r => r["set_id"].ToString()).ToArray(); // latest first
        string[] hauls = jotDbLogHaul.Get("").Rows.Cast<DataRow>().Select(r => r["haul_id"].ToString()).ToArray();
        Func<int, int, string> assign = (s, h) => jotDbLogHaul.AssignSetString(sets[s], hauls[h], ref jotDbLogSet, ref jotDbLogDefault);
        // The May 1 set goes to hauls[0]. Reusing it on hauls[1] is refused, the May 3 set is
        // refused on a May 2 haul as later, and hauls[0] refuses a second set.
        Assert.StartsWith("Set string 1", assign(1, 0));
        Assert.StartsWith("Cannot assign, set string already assigned", assign(1, 1));
        Assert.StartsWith("Cannot assign, set string date is greater", assign(0, 1));
        Assert.StartsWith("Haul string already assigned", assign(0, 0));
        // The refusals leave hauls[1] without a set.
        Assert.Equal(DBNull.Value, jotDbLogHaul.Get("").Rows[1]["haul_set_id"]);
    }
}
