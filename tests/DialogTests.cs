/*
 * Each test gets a fresh database, a folder of its own named through ITRAC_DIR that holds a
 * firmware file, and a shown FormMain; Dispose closes the form and clears the variable. A dialog
 * is answered by a handler registered with Answer before the FormMain handler that opens it is
 * called by name. Results are then checked in the database, the status text or the messages Sent
 * finds in the folder. Pump keeps the form's messages flowing until a condition holds, for checks
 * that wait on those messages.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrareVo;
using Xunit;
using static TestForm;

// Issue 5: the dialogs, answered the way a user would while FormMain's own handlers wait on them.
public class DialogTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the Guid gives every test its own folder.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "DrareVo.Dialog." + Guid.NewGuid().ToString("N"));
    private readonly FormMain form;

    public DialogTests()
    {
        TestDb.Fresh();
        Directory.CreateDirectory(dir);
        // The firmware file holds 7 1 2 3, which the Test dialog's message carries as 7-1.2.3.
        File.WriteAllText(Path.Combine(dir, "firmware"), "7 1 2 3");
        // ITRAC_DIR points at this test's folder before the form is shown.
        Environment.SetEnvironmentVariable("ITRAC_DIR", dir);
        form = TestForm.Show();
    }

    public void Dispose()
    {
        TestForm.Close(form);  // TestSendsOnlyAfterUserChoseSend waits for Idle; Add String's Send leaves the port open
        // Cleared so that the next test's constructor sets its own folder.
        Environment.SetEnvironmentVariable("ITRAC_DIR", null);
    }

    [Fact]
    public void ConfirmAnswersByButtonAndKeyAndNoChangesNothing()
    {
        // Y and N pressed in the dialog, and the Yes button, give the answers isConfirm returns.
        Assert.True(Confirm(d => Key(d, Keys.Y)));
        Assert.False(Confirm(d => Key(d, Keys.N)));
        Assert.True(Confirm(d => Get<Button>(d, "buttonYes").PerformClick()));
        // Answering No to the confirm that Set String opens leaves no GPS retrieve pending.
        Answer<JotFormConfirm>(d => Get<Button>(d, "buttonNo").PerformClick());
        Call(form, "buttonSetString_Click", null, EventArgs.Empty);
        Assert.Equal(FormMain.StringType.None, Get<FormMain.StringType>(form, "stringGpsRetrieve"));
    }

    [Fact]
    public void AddStringAddsEnteredSetAndHaulAndSendsThemClosingAddsNothing()
    {
        // An entered 2025 haul is added and the year list refreshed, so 2025 can be selected and
        // the switch to the added string's year can be seen.
        new JotDbLogHaul().Insert("Jun-01-2025 05:00:00 PM", "1", "49.4500000", "-123.3000000", "28-2", "2025", "Entered");
        Call(form, "menuComboBoxFishingYear_UpdateCallBack");
        ToolStripComboBox years = Get<ToolStripComboBox>(form, "menuComboBoxFishingYear");
        years.SelectedItem = "2025";
        // 49 degrees 27 minutes is 49.45 and -123 degrees 18 minutes is -123.3, a position inside
        // 28-2.
        AddString("buttonAddHaul", 49, 27, -123, 18);
        string year = DateTime.UtcNow.Year.ToString();
        Assert.Equal(year, years.Text);  // the Log switched to the added string's year
        AddString("buttonAddSet", 49, 27, -123, 18);
        // Closing without a button must add nothing: Single below finds one haul in this year and
        // one set in all.
        AddString(null, 49, 27, -123, 18);
        DataRow haul = Get<JotDbLogHaul>(form, "jotDbLogHaul").Get(year).Rows.Cast<DataRow>().Single();
        DataRow set = Get<JotDbLogSet>(form, "jotDbLogSet").Get("").Rows.Cast<DataRow>().Single();
        // Entered strings are stored as text with seven decimals and numbered 1.
        Assert.Equal(new object[] { "Entered", 1, "49.4500000", "-123.3000000" }, new[] { haul["haul_record_type"], haul["haul_string"], haul["haul_latitude"], haul["haul_longitude"] });
        Assert.Equal(new object[] { "Entered", 1 }, new[] { set["set_record_type"], set["set_string"] });
        // Waits for two messages in the folder, one per added string; each body marker must appear
        // in exactly one Set Haul message.
        Pump(() => Sent(dir).Length == 2);
        foreach (string body in new[] { "\nh,", "\nx," }) { Assert.Single(Sent(dir), m => m.Contains("Set Haul") && m.Contains(body)); }
    }

    [Fact]
    public void AddStringRefusesPositionOutsideSubAreas()
    {
        string message = null;
        // 10 degrees north lies in no sub-area. The dialog's message is read before the dialog is
        // closed.
        AddString("buttonAddHaul", 10, 0, -123, 0, d => message = Get<Label>(d, "labelMessage").Text);
        Assert.Contains("not in a sub-area", message);
        Assert.Equal(0, Get<JotDbLogHaul>(form, "jotDbLogHaul").Get("").Rows.Count);
    }

    [Fact]
    public void AddStringNumbersStringsPerDayInDefaultTimeZone()
    {
        int[] numbers = new[] { new DateTime(2024, 6, 1, 0, 30, 0), new DateTime(2024, 6, 1, 23, 30, 0), new DateTime(2024, 6, 2, 0, 30, 0) }.Select(date =>
        {
            // The dialog is built and shown directly, without FormMain, with its three tables
            // handed in through the chained setters.
            using (JotFormAddString add = new JotFormAddString())
            {
                add.SetJotDbLogDefault(new JotDbLogDefault()).SetJotDbLogHaul(new JotDbLogHaul()).SetJotDbLogSet(new JotDbLogSet()).Show();
                Get<DateTimePicker>(add, "dateTimePickerDate").Value = date;
                Get<NumericUpDown>(add, "numericUpDownLatitudeMinute").Value = 27;
                Get<NumericUpDown>(add, "numericUpDownLongitudeMinute").Value = 18;
                Get<Button>(add, "buttonAddSet").PerformClick();
                // The picked time is Pacific local time, UTC-7 in June, so UtcDate is seven hours
                // later.
                Assert.Equal(date.AddHours(7), add.UtcDate);
                return add.StringNumber;
            }
        }).ToArray();
        // June 1 00:30 and 23:30 fall on one day and get 1 and 2; June 2 00:30 starts again at 1.
        Assert.Equal(new[] { 1, 2, 1 }, numbers);
    }

    [Fact]
    public void AddStringDegreesAndMinutesKeepZeroDegreesNorthOrEast()
    {
        JotLatLongFormat format = new JotLatLongFormat();
        // Zero degrees with 30 minutes gives a positive 0.5. With 29 minutes and 60 as the third
        // value the result is the same 0.5, so that 60 counts as one more minute.
        Assert.Equal(0.5, format.ToDegree(0, 30));
        Assert.Equal(0.5, format.ToDegree(0, 29, 60));
    }

    [Fact]
    public void ExportWritesYearFileIntoChosenFolder()
    {
        // A 2024 haul gives the export a year to write.
        new JotDbLogHaul().Insert("Jun-01-2024 05:00:00 PM", "1", "49.4500000", "-123.3000000", "29-5", "2024", "Entered");
        string message = null;
        Answer<JotFormExport>(d =>
        {
            Get<TextBox>(d, "textBoxFolder").Text = dir;
            // The export handler is called directly. The dialog's message then serves as the
            // assert message and is checked for the written path.
            Call(d, "buttonExport_Click", null, EventArgs.Empty);
            message = Get<Label>(d, "labelMessage").Text;
            d.Close();
        });
        Call(form, "menuFileExport_Click", null, EventArgs.Empty);
        Assert.True(File.Exists(Path.Combine(dir, "2024PrawnLog.mdb")), message);
        Assert.Contains(Path.Combine(dir, "2024PrawnLog.mdb"), message);
    }

    [Fact]
    public void TestSendsOnlyAfterUserChoseSend()
    {
        // Cancel comes first, then Send; the single message found at the end shows the cancelled
        // run sent nothing.
        Answer<JotFormTest>(d => Get<Button>(d, "buttonCancel").PerformClick());
        Call(form, "menuFileTest_Click", null, EventArgs.Empty);
        Answer<JotFormTest>(d => Get<Button>(d, "buttonSend").PerformClick());
        Call(form, "menuFileTest_Click", null, EventArgs.Empty);
        Pump(() => Idle(form) && Sent(dir).Length > 0);  // the outbox read once the unit is done writing
        // Further pumping with a condition that never holds gives any second message time to
        // appear before Single checks.
        Pump(() => false, 40);
        Assert.Contains("7-1.2.3", Assert.Single(Sent(dir)));
    }

    [Fact]
    public void AboutShowsNameAndVersion()
    {
        string text = null;
        Answer<JotFormAboutBox>(d => { text = Get<Label>(d, "labelProductName").Text + " " + Get<Label>(d, "labelVersion").Text; d.Close(); });
        Call(form, "menuFileAbout_Click", null, EventArgs.Empty);
        Assert.Equal("DrareVo Version " + typeof(FormMain).Assembly.GetName().Version, text);
    }

    [Fact]
    public void BackupFolderDialogUnansweredClosesByItself()
    {
        // The private static closeInterval is cut to 500 for this test and restored afterwards.
        FieldInfo interval = typeof(JotTimerCloseForm).GetField("closeInterval", BindingFlags.NonPublic | BindingFlags.Static);
        object wait = interval.GetValue(null);
        interval.SetValue(null, 500);
        bool late = false;
        // The fallback answer acts only if the dialog is still open after 10000. Disposing it at
        // the end of the using keeps it from answering a later dialog.
        using (Answer<Form>(d => { late = true; d.Close(); }, 10000))  // only if JotTimerCloseForm failed
        {
            Call(form, "menuFileBackup_Click", null, EventArgs.Empty);
        }
        interval.SetValue(null, wait);
        Assert.False(late);
        // No backup was made, so the status stays empty.
        Assert.Equal("", Status(form));
    }

    // Opens File > Add String, enters the position and clicks aButton (null: closes the dialog).
    private void AddString(string aButton, int aLatDeg, int aLatMin, int aLongDeg, int aLongMin, Action<JotFormAddString> aAfter = null)
    {
        Answer<JotFormAddString>(d =>
        {
            Get<NumericUpDown>(d, "numericUpDownLatitudeDegree").Value = aLatDeg;
            Get<NumericUpDown>(d, "numericUpDownLatitudeMinute").Value = aLatMin;
            Get<NumericUpDown>(d, "numericUpDownLongitudeDegree").Value = aLongDeg;
            Get<NumericUpDown>(d, "numericUpDownLongitudeMinute").Value = aLongMin;
            // A null button leaves the dialog to be closed without a choice.
            if (aButton != null) { Get<Button>(d, aButton).PerformClick(); }
            // aAfter runs while the dialog is still open, so it can read the dialog's labels.
            aAfter?.Invoke(d);
            d.Close();
        });
        Call(form, "menuFileAddString_Click", null, EventArgs.Empty);
    }

    private bool Confirm(Action<JotFormConfirm> aAnswer)
    {
        Answer(aAnswer);
        // isConfirm is called with the question text, and its bool is the answer the dialog
        // handler gave.
        return (bool)Call(form, "isConfirm", "Send?");
    }

    // A key pressed in the dialog's focused control (WM_KEYDOWN).
    private static void Key(Form aDialog, Keys aKey)
    {
        // ActiveControl is null when no control has focus, and the key then goes to the dialog
        // itself.
        Control control = aDialog.ActiveControl ?? aDialog;
        // WndProc is called directly through reflection, so the key is handled at once rather than
        // queued; wParam carries the key code.
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(control, new object[] { Message.Create(control.Handle, 0x100, (IntPtr)aKey, IntPtr.Zero) });
    }
}
