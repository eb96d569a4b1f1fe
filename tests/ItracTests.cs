/*
 * Drives the main window's satellite features end to end. Each test writes the unit's input files
 * under a fresh temp folder named by ITRAC_DIR, then triggers a key, a grid button or a click
 * handler through TestForm's reflection helpers. It pumps the message loop until the status text
 * and Idle agree, then checks the database rows, the Satellite grid values and the files left in
 * the outbox folder. Dispose waits for Idle before closing, so no reader-thread Invoke lands on a
 * closed form. The last three tests feed raw bytes straight into JotItrac.Packet, without the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrareVo;
using Xunit;
using static TestForm;

// Issue 4: the satellite jobs through FormMain, JotItrac, JotFtdi and the JotDb classes against the simulated iTrac
// unit (stubs/FTD2XX_NET.cs, ITRAC_DIR), then JotItrac's packet rules. File > Test and File > Add String: DialogTests.
public class ItracTests : IDisposable
{
    /// <summary>
    /// The first header line expected on every outgoing message, ending in CRLF like each header
    /// the assertions match.
    /// </summary>
    private const string TO = "TO:gpsitrac@trapvendor.example\r\n";
    /// <summary>
    /// A GUID-named folder for each test instance keeps one test's inbox and outbox files out of
    /// another's.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "DrareVo.Itrac." + Guid.NewGuid().ToString("N"));
    private readonly FormMain form;

    public ItracTests()
    {
        TestDb.Fresh();
        Directory.CreateDirectory(Path.Combine(dir, "inbox"));
        // A fix of latitude 49.45, longitude -123.3 and 8 satellites, which the Satellite page
        // test reads back; deleting this file makes the fix fail.
        File.WriteAllText(Path.Combine(dir, "gps"), "49.45 -123.3 8");
        // Four numbers that come back as model, major, minor and internal version on the Satellite
        // page.
        File.WriteAllText(Path.Combine(dir, "firmware"), "4 1 2 3");
        // Set before Show, so any read of the variable at startup already finds the folder.
        Environment.SetEnvironmentVariable("ITRAC_DIR", dir);
        form = TestForm.Show();
    }

    public void Dispose()
    {
        Pump(() => Idle(form));  // the tests wait for it; this only when one failed
        TestForm.Close(form);
        // Cleared so the next test does not inherit this test's folder.
        Environment.SetEnvironmentVariable("ITRAC_DIR", null);
    }

    /// <summary>
    /// Runs once per string key: F5 records a Set string and F8 a Haul string, each with its own
    /// waypoint letter in the sent line.
    /// </summary>
    [Theory]
    [InlineData(Keys.F5, "Set", "X")]
    [InlineData(Keys.F8, "Haul", "H")]
    public void StringKeyLogsGpsPositionAndSendsIt(Keys aKey, string aType, string aWaypoint)
    {
        // Press answers the confirm with Yes and waits until the status mentions Added and the
        // port is closed.
        Press(aKey, () => Status(form).Contains("Added"));
        string year = DateTime.UtcNow.Year.ToString();
        Assert.EndsWith(string.Format("Added {0} string 1", aType), Status(form));
        DataRow row = Rows(aType).Single();
        string prefix = aType.ToLower() + "_";
        // Columns carry the lower-cased type as a prefix, so set_latitude or haul_latitude.
        // Coordinates are stored as strings with seven decimals. The sub-area is whatever
        // JotDbMgntArea computes for the same point, so no area table is hard-coded here.
        Assert.Equal(new object[] { "Satellite", 1, "49.4500000", "-123.3000000", new JotDbMgntArea().GetSubArea(49.45, -123.3), int.Parse(year) },
            new[] { "record_type", "string", "latitude", "longitude", "sub_area", "fishing_year" }.Select(f => row[prefix + f]));
        // Only Haul rows are checked for a weight unit, and LB is expected.
        if (aType == "Haul") { Assert.Equal("LB", row["haul_wgt_unit_catch"]); }
        string sent = Assert.Single(Sent(dir));
        Assert.StartsWith(TO + "SUBJECT:Set Haul\r\n", sent);
        // The doubled braces survive string.Format as the regex quantifier {2}. The body line is
        // the waypoint letter, a Mon-dd-yyyy style date with 12-hour time, the two coordinates,
        // then two zero fields, with $ pinning it as the end of the message.
        Assert.Matches(string.Format("\r\nDATE:[^\r]+\r\n{0},[A-Z][a-z]{{2}}-[0-9-]+ [0-9:]+ [AP]M,49.4500000,-123.3000000,0.00,0.00$", aWaypoint), sent);
        // The menu's fishing-year box is expected to show the same UTC year as the row.
        Assert.Equal(year, Get<ToolStripComboBox>(form, "menuComboBoxFishingYear").Text);
    }

    [Fact]
    public void StringWithoutUnitOrFixLogsNothing()
    {
        // With no ITRAC_DIR the unit cannot be reached. Press's own condition is true, so it waits
        // only for Idle before the error status is checked.
        Environment.SetEnvironmentVariable("ITRAC_DIR", null);
        Press(Keys.F5, () => true);
        Assert.Equal(JotItrac.ERROR_NO_CONNECTION, Status(form));
        Environment.SetEnvironmentVariable("ITRAC_DIR", dir);
        // With the folder back but no gps file, the request fails on the fix instead.
        File.Delete(Path.Combine(dir, "gps"));
        Press(Keys.F8, () => Status(form) == Const("MSG_SATELLITE_GPS_FAILED"));
        Assert.Equal(Const("MSG_SATELLITE_GPS_FAILED"), Status(form));
        // Neither failure may store a Haul row or put anything in the outbox.
        Assert.Empty(Rows("Haul"));
        Assert.Empty(Sent(dir));
    }

    [Fact]
    public void SatellitePageShowsStatusGpsAndVersion()
    {
        Get<TabControl>(form, "tabControlLog").SelectedTab = Get<TabPage>(form, "tabPageSatellite");
        // Each Click returns only after its status shows and Idle holds, so the three requests
        // never overlap.
        Click("grid_11_cmd_connect", "MSG_SATELLITE_STATUS_UPDATED");
        Click("grid_12_cmd_gps", "MSG_SATELLITE_GPS_UPDATED");
        // Expected texts come from JotLatLongFormat, JotGeofence and JotDbMgntArea using the log's
        // default format, so they follow those classes rather than fixed strings.
        string format = new JotDbLogDefault().GetLatLongFormat();
        // An empty result from PointInPolygon is expected to appear as Unavailable.
        string geofence = new JotGeofence().PointInPolygon(49.45, -123.3);
        // Only the UTC date part is compared, since the time moves.
        Assert.StartsWith(DateTime.UtcNow.ToString("MMM-dd-yyyy "), Values("gps_date")[0]);
        Assert.Equal(new[] { new JotLatLongFormat().Format("49.45", format), new JotLatLongFormat().Format("-123.3", format), "8",
            new JotDbMgntArea().GetSubArea(49.45, -123.3), geofence.Length > 0 ? geofence : "Unavailable" },
            Values("gps_latitude", "gps_longitude", "gps_satellite_count", "gps_sub_area", "gps_geofence"));
        Click("grid_15_cmd_version", "MSG_SATELLITE_FIRMWARE_VERSION_UPATED");
        Assert.Equal(new[] { "4", "1", "2", "3" }, Values("version_model", "version_major", "version_minor", "version_internal"));
        Assert.Equal(new[] { "On", "OK", "OK" }, Values("status_power", "status_gps", "status_satellite"));
        // Every cell in grid_12's first row must fit its column; the column name is the failure
        // message.
        Assert.All(Get<JotGridLog>(form, "grid_12").Rows[0].Cells.Cast<DataGridViewCell>(), c => Assert.True(c.OwningColumn.Width >= c.PreferredSize.Width, c.OwningColumn.Name)); // not cut off
    }

    [Fact]
    public void SampleNeedsTheHourMinuteCodeThenSendsPosition()
    {
        Get<TabControl>(form, "tabControlLog").SelectedTab = Get<TabPage>(form, "tabPageSatellite");
        // Refused three ways in order: empty code, wrong code, then the current local time as hhmm
        // in 12-hour form. For example, 15:05 gives 0305, which is accepted.
        Click("grid_14_cmd_sample", "MSG_SATELLITE_SAMPLE_REQUIRED");
        Edit(form, "grid_14_satellite_sample_authorization", "9999");
        Click("grid_14_cmd_sample", "MSG_SATELLITE_SAMPLE_INVALID");
        Edit(form, "grid_14_satellite_sample_authorization", DateTime.Now.ToString("hhmm"));
        Click("grid_14_cmd_sample", "MSG_SATELLITE_SAMPLE_SENT");
        // After sending, the authorization field is emptied and the sample's sub-area is filled
        // in.
        Assert.Equal(new[] { "", new JotDbMgntArea().GetSubArea(49.45, -123.3) }, Values("sample_authorization", "sample_sub_area"));
        // The position goes out as one message whose body line starts with V.
        Assert.Contains("\r\nV,", Assert.Single(Sent(dir)));
    }

    [Fact]
    public void CheckForNoticeReadsEveryMessageStoresNoticeAndAcks()
    {
        // Letters seeds Random with the count, so this body is the same on every run.
        string body = Letters(1200); // 3 parts
        // Two inbox messages: one from the notice sender with a Notice subject, one from anyone
        // else. Both must be read and removed, but only the first becomes the notice.
        File.WriteAllText(Path.Combine(dir, "inbox", "1"), "FROM:prawnNotice@trapvendor.example\r\n" + TO + "SUBJECT: Notice - 2024-06-01\r\nDATE:x\r\n" + body);
        File.WriteAllText(Path.Combine(dir, "inbox", "2"), "FROM:someone@example.com\r\n" + TO + "SUBJECT:Hi\r\nDATE:x\r\nHello");
        // The Get button's click handler, invoked by reflection; the pump below waits for the
        // finish status and Idle.
        Call(form, "tabPageNotice_buttonGet_Click", null, EventArgs.Empty);
        Pump(() => Status(form) == Const("MSG_NOTICE_FINISH") && Idle(form));
        Assert.Equal(Const("MSG_NOTICE_FINISH"), Status(form));
        Assert.Empty(Directory.GetFiles(Path.Combine(dir, "inbox")));
        Assert.Equal(body, Get<RichTextBox>(form, "tabPgaeNotice_textNotice").Text);
        // Exactly one message goes out, the acknowledgement: the headers before DATE end with the
        // notice's subject, and the body ends with Ack.
        Assert.EndsWith("SUBJECT: Notice - 2024-06-01\r\n", Assert.Single(Sent(dir)).Split(new[] { "DATE:" }, 0)[0]);
        Assert.EndsWith("\r\nAck", Sent(dir)[0]);
    }

    [Fact]
    public void SendSplitsLongMessageIntoPartsTheUnitReassembles()
    {
        string body = Letters(3000); // 6 parts
        // Two TO addresses and one CC are joined with semicolons. The 3000-letter body must come
        // out whole as a single outbox file with a yyyy-MM-dd date header.
        new JotItrac().Send(new List<string> { "a@b.c", "d@e.f" }, new List<string> { "g@h.i" }, "Long", body);
        Assert.Matches("^TO:a@b.c;d@e.f\r\nCC:g@h.i\r\nSUBJECT:Long\r\nDATE:[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9:]{8}\r\n" + body + "$", Assert.Single(Sent(dir)));
    }

    [Fact]
    public void PacketOutputFramesTypeSequenceDataAndSum()
    {
        JotItrac.Packet packet = new JotItrac.Packet();
        // Two frames from one Packet instance, one with a two-byte payload and one with none; the
        // exact bytes are fixed by the assertions.
        Assert.Equal(new byte[] { 0xaa, 0x55, 0x15, 0, 0, 1, 0, 0x16, 0xff, 0xcc }, packet.Output("", 0x15, new byte[] { 0, 1 }));
        Assert.Equal(new byte[] { 0xaa, 0x55, 0x0b, 1, 0, 0x0c, 0xff, 0xcc }, packet.Output("", 0x0b, new byte[0]));
    }

    [Fact]
    public void PacketParsesEachAnswer()
    {
        List<JotItrac.DataEventArgs> answers = new List<JotItrac.DataEventArgs>();
        JotItrac.Packet packet = new JotItrac.Packet();
        // Received fires once per complete answer, in arrival order, so answers[i] matches the
        // i-th frame in the byte string.
        packet.Received += (t, e) => answers.Add(e);
        foreach (string b in ("AA 55 0C 07 07 E8 05 14 0D 2A 77 24 1D 79 78 A0 B6 81 E9 C0 00 96 23 28 00 00 00 00 08 01 01 01 07 66 FF CC " +
            "AA 55 12 08 01 02 01 01 01 01 00 20 FF CC AA 55 16 09 00 01 04 01 02 03 01 01 00 2B FF CC AA 55 08 0A 00 05 00 02 01 01 00 1A FF CC " +
            "AA 55 07 0C 02 00 03 00 0E 00 02 01 01 78 9C F3 C8 04 00 00 FB 00 B2 01 01 04 AB FF CC AA 55 0A 0B 01 01 00 16 FF CC").Split(' '))
            packet.Input("", Convert.ToByte(b, 16));
        JotItrac.PacketReceivedGpsPosition gps = answers[0].packetGps;
        Assert.True(gps.IsValid());
        Assert.Equal(new DateTime(2024, 5, 20, 13, 42, 30), gps.DateTime());
        // Parsed fields come back as formatted strings: seven decimals for coordinates, two for
        // speed and heading.
        Assert.Equal(new[] { "49.4500000", "-123.3000000", "1.50", "90.00", "8" }, new[] { gps.Latitude(), gps.Longitude(), gps.Speed(), gps.Heading(), gps.Satellites().ToString() });
        JotItrac.PacketReceivedLed led = answers[1].packetLed;
        Assert.Equal(new[] { "On", "No Fix", "Transmitting", "Not Empty" }, new[] { led.Power(), led.GPS(), led.Satellite(), led.Message() });
        JotItrac.PacketReceivedParameter parameter = answers[2].packetParameter;
        // The parameter answer's number followed by its four version fields.
        Assert.Equal(new uint[] { 1, 4, 1, 2, 3 }, new uint[] { parameter.ParamNumber, parameter.VersionModel(), parameter.VersionMajor(), parameter.VersionMinor(), parameter.VersionInternal() });
        Assert.Equal(2, answers[3].packetMsgCount.NumberOfMessage());
        // The first message number comes back as its two raw bytes.
        Assert.Equal(new byte[] { 0, 5 }, answers[3].packetMsgCount.FirstMessageNumber());
        JotItrac.PacketReceivedMsgRead read = answers[4].packetMsgRead;
        // Message() gives the text of that part, alongside its email index, part number, part
        // count and message number.
        Assert.Equal(new object[] { "Hi", 2, (byte)1, 1, (byte)3 }, new object[] { read.Message(), read.Email(), read.PartNumber(), read.NumberOfParts(), read.MsgNumber()[0] });
        // The last answer only has to arrive as a queued acknowledgement.
        Assert.NotNull(answers[5].packetMsgQueued);
    }

    [Fact]
    public void PacketDropsCorruptAnswersAndTakesOtherTypesAsAcknowledgements()
    {
        List<JotItrac.Packet.PacketType> types = new List<JotItrac.Packet.PacketType>();
        JotItrac.PacketReceivedLed led = null;
        JotItrac.Packet packet = new JotItrac.Packet();
        // Records the type of every raised event; led keeps the first LED answer seen.
        packet.Received += (t, e) => { types.Add(t); led = led ?? e.packetLed; };
        // a GPS answer with its satellite count changed, an LED answer with a wrong end, an LED answer (no coverage), an answer of another type
        foreach (string b in ("AA 55 0C 07 07 E8 05 14 0D 2A 77 24 1D 79 78 A0 B6 81 E9 C0 00 96 23 28 00 00 00 00 09 01 01 01 07 66 FF CC " +
            "AA 55 12 08 01 00 00 00 01 01 00 1C FF CD AA 55 12 0D 01 00 02 00 01 01 00 23 FF CC AA 55 01 0E 00 01 01 01 00 11 FF CC").Split(' '))
            packet.Input("", Convert.ToByte(b, 16));
        // Only two of the four frames raise events: the altered GPS and badly ended LED frames are
        // dropped, and the last is reported as Acknowledgement.
        Assert.Equal("Led Acknowledgement", string.Join(" ", types));
        Assert.Equal("No Converage", led.Satellite());
    }

    // F5/F8 answered Yes in the confirm, then the job waited for until Idle (port closed, both buttons back).
    private void Press(Keys aKey, Func<bool> aDone)
    {
        // Armed before the key because the confirm is modal: the key handler blocks inside it
        // until the timer clicks Yes.
        Answer<JotFormConfirm>(d => Get<Button>(d, "buttonYes").PerformClick(), 200);
        Call(form, "FormMain_KeyUp", form, new KeyEventArgs(aKey));
        // On a timeout the current status text becomes the failure message.
        Assert.True(Pump(() => aDone() && Idle(form)), Status(form));
    }

    // A Satellite page button clicked (its grid takes the focus), then its status and the unit's port closed.
    private void Click(string aButton, string aStatus)
    {
        // The first seven characters of a button column's name, e.g. grid_14 from
        // grid_14_cmd_sample, name the grid that holds it.
        JotGridLog grid = Get<JotGridLog>(form, aButton.Substring(0, 7));
        grid.Focus();
        // OnCellClick on row 0 of the button's column, as a mouse click would raise it.
        Call(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns[aButton].Index, 0));
        Pump(() => Status(form) == Const(aStatus) && Idle(form));
        Assert.Equal(Const(aStatus), Status(form));
    }

    // Random letters: about 0.6 deflated bytes each.
    private static string Letters(int aCount)
    {
        // 26 letters from a to z, with the count as seed so each length always gives the same
        // text.
        Random random = new Random(aCount);
        return new string(Enumerable.Range(0, aCount).Select(i => (char)('a' + random.Next(26))).ToArray());
    }

    private string[] Values(params string[] aFields)
    {
        // The Satellite grid keys its values as satellite_ plus the short name callers pass.
        return aFields.Select(f => Get<JotGridLogs>(form, "gridSatellite").GetValue("satellite_" + f)).ToArray();
    }

    private IEnumerable<DataRow> Rows(string aType)
    {
        // The empty argument goes straight to Get; on a fresh database the tests treat the result
        // as every row of that table.
        return (aType == "Set" ? new JotDbLogSet().Get("") : new JotDbLogHaul().Get("")).Rows.Cast<DataRow>();
    }
}
