using System;
using System.IO;
using Mono.Data.Sqlite;

// Shared test helper: a fresh log database made from src/Prawn.sql where the program looks for it.
internal static class TestDb
{
    // Points XDG_CONFIG_HOME (Mono's ApplicationData, read at each call) at <new temp folder>/config and
    // creates "<XDG_CONFIG_HOME>\DrareVo\Prawn.1.accdb": the backslashes stay literal, so that is one
    // file name in the new temp folder, beside the program's other "config\DrareVo\..." files.
    public static string Fresh()
    {
        string home = Path.Combine(Path.GetTempPath(), "DrareVo.Tests." + Guid.NewGuid().ToString("N"), "config");
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        string file = string.Format(@"{0}\DrareVo\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DrareVo.JotDbLog.DB_LOG_FILE);
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
        {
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
        while (!File.Exists(Path.Combine(dir.FullName, "src", "Prawn.sql")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "src", "Prawn.sql");
    }
}
