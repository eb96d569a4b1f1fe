using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrareVo;
using Mono.Data.Sqlite;
using Timer = System.Windows.Forms.Timer;

// Shared test helper: a fresh log database made from src/Prawn.sql where the program looks for it.
internal static class TestDb
{
    // Points XDG_CONFIG_HOME (Mono's ApplicationData, read at each call) at <new temp folder>/config and
    // creates "<XDG_CONFIG_HOME>\DrareVo\Prawn.1.accdb": the backslashes stay literal, so that is one
    // file name in the new temp folder, beside the program's other "config\DrareVo\..." files.
    public static string Fresh()
    {
        // A new folder per call, so no two tests share a database.
        string home = Path.Combine(Path.GetTempPath(), "DrareVo.Tests." + Guid.NewGuid().ToString("N"), "config");
        Directory.CreateDirectory(home);
        // This must be set before GetFolderPath below, which reads it.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        string file = string.Format(@"{0}\DrareVo\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DrareVo.JotDbLog.DB_LOG_FILE);
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
        {
            // Opening the connection creates the file; the script then builds the tables.
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(File.ReadAllText(SqlFile()), connection))
            {
                command.ExecuteNonQuery();
            }
        }
        return file;
    }

    // src/Prawn.sql, found by walking up from the test assembly's folder.
    private static string SqlFile()
    {
        DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        // If there is no src/Prawn.sql up to the root, dir becomes null and the next check throws.
        while (!File.Exists(Path.Combine(dir.FullName, "src", "Prawn.sql")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "src", "Prawn.sql");
    }
}

// Shared test helper: FormMain's and its dialogs' private members by reflection, and waits on its other threads.
internal static class TestForm
{
    private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    public static T Get<T>(object aObject, string aField)
    {
        // Walk the base types, because GetField with NonPublic does not return a base class's
        // private fields.
        for (Type type = aObject.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(aField, ANY);
            if (field != null) { return (T)field.GetValue(aObject); }
        }
        throw new MissingFieldException(aField);
    }

    public static object Call(object aObject, string aName, params object[] aArgs)
    {
        // The method is found by name alone, so an overloaded name throws AmbiguousMatchException.
        // The method's own exceptions come wrapped in TargetInvocationException.
        return aObject.GetType().GetMethod(aName, ANY).Invoke(aObject, aArgs);
    }

    public static string Const(string aName)
    {
        // A private const is read by reflection like a static field.
        return (string)typeof(FormMain).GetField(aName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    public static string Status(FormMain aForm)
    {
        return Get<ToolStripLabel>(aForm, "menuStatus").Text;
    }

    // Runs the message loop until aDone (at most aTimes * 50 ms); says whether it came.
    public static bool Pump(Func<bool> aDone, int aTimes = 600)
    {
        // By default this is 600 × 50 ms = 30 s. After the loop aDone is checked once more, so a
        // late success still counts.
        for (int i = 0; i < aTimes && !aDone(); i++) { Application.DoEvents(); Thread.Sleep(50); }
        return aDone();
    }

    // No iTrac answer on its way: the unit's port closed (after the handler) and both string buttons back.
    public static bool Idle(FormMain aForm)
    {
        JotItrac iTrac = Get<JotItrac>(aForm, "iTrac");  // null while iTrac_Error replaces it
        // Both the port and the buttons must be back before the next request or Close.
        return iTrac != null && !Get<JotFtdi>(iTrac, "jotFtdi").IsOpen() &&
            Get<Button>(aForm, "buttonSetString").Enabled && Get<Button>(aForm, "buttonHaulString").Enabled;
    }

    // The main window as Program.Main shows it (Show raises Load).
    public static FormMain Show()
    {
        FormMain form = new FormMain();
        form.Show();
        // Process the messages that Show queued.
        Application.DoEvents();
        return form;
    }

    // Closes aForm (FormClosing closes its databases) and stops what outlives it. After an iTrac request, wait for
    // Idle first: the handler's next Invoke on the reader thread would throw on the closed form and end the test host.
    // (Not here: a Send from the UI thread, File > Add String, leaves the port open with no answer due.)
    public static void Close(FormMain aForm)
    {
        Get<System.Timers.Timer>(aForm, "clock").Stop();  // not one of the form's components
        Application.RemoveMessageFilter(Get<IMessageFilter>(aForm, "switchSet"));  // one FormMain per program; many here
        Application.RemoveMessageFilter(Get<IMessageFilter>(aForm, "switchHaul"));
        aForm.Close();
    }

    // Acts on the next dialog of type T once it shows (after aDelay ms); closes it if still open 5 s later.
    public static Timer Answer<T>(Action<T> aAnswer, int aDelay = 300) where T : Form
    {
        // A WinForms timer ticks on the UI thread. It still fires while the caller sits in the
        // dialog's modal loop.
        Timer timer = new Timer { Interval = aDelay };
        timer.Tick += (s, e) =>
        {
            // Only a shown modal dialog counts; a hidden or closed one of type T is skipped.
            T dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f.Modal);
            // Not shown yet: try again on the next tick.
            if (dialog == null) { return; }
            // Dispose first so the answer runs only once.
            timer.Dispose();
            aAnswer(dialog);
            Timer late = new Timer { Interval = 5000 };  // a failed answer fails the test, not hangs it
            late.Tick += (s2, e2) => { late.Dispose(); if (dialog.Visible) { dialog.Close(); } };
            late.Start();
        };
        timer.Start();
        return timer;
    }

    // Types aText into aColumn's cell as the user does: into the grid, its edit box, then Tab. Returns the cell's error text.
    public static string Edit(FormMain aForm, string aColumn, string aText)
    {
        // The grid's field is named by the column name's first seven characters.
        JotGridLog grid = Get<JotGridLog>(aForm, aColumn.Substring(0, 7));
        grid.Focus();
        grid.CurrentCell = grid.Rows[0].Cells[aColumn];
        grid.BeginEdit(true);
        grid.EditingControl.Text = aText;
        // Tab commits the edit, which runs the cell's validation and sets its error text.
        Call(grid, "ProcessTabKey", Keys.Tab);
        return grid.Rows[0].Cells[aColumn].ErrorText;
    }

    // The messages the simulated iTrac unit sent, oldest first.
    public static string[] Sent(string aDir)
    {
        string outbox = Path.Combine(aDir, "outbox");
        // Files are ordered by path, so "oldest first" holds only while their names sort in
        // sending order.
        return Directory.Exists(outbox) ? Directory.GetFiles(outbox).OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];
    }
}
