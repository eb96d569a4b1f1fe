/*
 * Checks the main window at startup against a new database. It verifies the versioned title, the
 * five tab pages and the dump log's start line. It also checks that the clock handler updates the
 * menu only through the window's thread, and that a missing database file disables the window and
 * names the error in the title.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrareVo;
using Xunit;
using static TestForm;

public class StartTests
{
    [Fact]
    public void WindowStartsWithTitlePagesAndDump()
    {
        string db = TestDb.Fresh();
        FormMain form = Show();
        Assert.Equal("DrareVo - " + typeof(FormMain).Assembly.GetName().Version, form.Text);
        TabControl tabs = Get<TabControl>(form, "tabControlLog");
        Assert.True(tabs.Visible);
        Assert.Equal(new[] { "Log", "Setting", "Notice", "Satellite", "Help" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
        // The dump log sits beside the database file, found by swapping the file name.
        Assert.Contains("Start version: ", File.ReadAllText(db.Replace("Prawn.1.accdb", "Dump.Main.log")));
        Close(form);
    }

    [Fact]
    public void ClockTicksOnTheWindowsThread()
    {
        TestDb.Fresh();
        FormMain form = Show();
        Get<System.Timers.Timer>(form, "clock").Stop();
        ToolStripItem clock = Get<ToolStripItem>(form, "menuClock");
        clock.Text = "";
        // The label is unchanged right after the handler returns on a pool thread; it only updates
        // once Pump runs the window's queued call.
        Task.Run(() => Call(form, "menuClock_Elapsed", null, null)).Wait();  // the timer's thread
        Assert.Equal("", clock.Text);
        Assert.True(Pump(() => clock.Text.Length > 0));
        Close(form);
    }

    [Fact]
    public void LoadDisablesWindowWithoutDatabase()
    {
        File.Delete(TestDb.Fresh());
        FormMain form = Show();
        Assert.EndsWith(" - " + Const("ERROR_DB_NOT_FILE"), form.Text);
        Assert.False(Get<TabControl>(form, "tabControlLog").Visible);
        Assert.False(Get<TableLayoutPanel>(form, "tableLayoutPanelMenu").Visible);
        Close(form);
    }
}
