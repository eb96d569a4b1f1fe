using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrareVo;
using Xunit;

public class StartTests
{
    static T Field<T>(object aForm, string aName)
    {
        return (T)typeof(FormMain).GetField(aName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(aForm);
    }

    // Show() creates the window and raises Load, as Application.Run(new FormMain()) in Program.Main does.
    static FormMain Start()
    {
        FormMain form = new FormMain();
        form.Show();
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void WindowStartsWithTitlePagesAndDump()
    {
        string db = TestDb.Fresh();
        using (FormMain form = Start())
        {
            Field<System.Timers.Timer>(form, "clock").Stop(); // not one of the form's components
            Assert.Equal("DrareVo - " + typeof(FormMain).Assembly.GetName().Version, form.Text);
            TabControl tabs = Field<TabControl>(form, "tabControlLog");
            Assert.True(tabs.Visible);
            Assert.Equal(new[] { "Log", "Setting", "Notice", "Satellite", "Help" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Contains("Start version: ", File.ReadAllText(db.Replace("Prawn.1.accdb", "Dump.Main.log")));
        }
    }

    [Fact]
    public void LoadDisablesWindowWithoutDatabase()
    {
        File.Delete(TestDb.Fresh());
        using (FormMain form = Start())
        {
            Field<System.Timers.Timer>(form, "clock").Stop(); // not one of the form's components
            Assert.EndsWith(" - " + Field<string>(null, "ERROR_DB_NOT_FILE"), form.Text);
            Assert.False(Field<TabControl>(form, "tabControlLog").Visible);
            Assert.False(Field<TableLayoutPanel>(form, "tableLayoutPanelMenu").Visible);
        }
    }
}
