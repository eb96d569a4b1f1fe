// Stand-in for ADOX (Microsoft ADO Ext. for DDL, Windows COM), which Mono does not have: Catalog.Create
// makes a new, empty Access file, here an SQLite file for the System.Data.OleDb stand-in.
using System.Data.OleDb;
using System.IO;
using Mono.Data.Sqlite;

namespace ADOX
{
    internal class Catalog
    {
        public void Create(string aConnectionString)
        {
            string file = OleDbConnection.DataSource(aConnectionString);
            if (File.Exists(file))
            {
                throw new IOException("Database already exists.");
            }
            SqliteConnection.CreateFile(file);
        }
    }
}
