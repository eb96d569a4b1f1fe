// Stand-in for System.Data.OleDb with the Access database engine (Microsoft.ACE.OLEDB.12.0), which Mono
// does not have: an Access file is an SQLite file here, reached through Mono.Data.Sqlite. Only the members
// JotDb calls. Does what Access does with the program's SQL: #date# literals and date text written to a
// Date/Time column are stored as "yyyy-MM-dd HH:mm:ss" (orders and compares as text), text that is no date
// there is refused, and results come back typed as Access returns them (by the columns' declared types).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Runs the program's Access SQL against an SQLite file. Execute and Select pass every
    /// statement through Translate first. OleDbCommand and OleDbDataAdapter only hand their text to
    /// those two methods on the connection they were given.
    /// </summary>
    internal class OleDbConnection
    {
        private const string TEXT = "'(?:[^']|'')*'";

        private string dataSource;
        private SqliteConnection sqlite;

        public OleDbConnection(string aConnectionString)
        {
            dataSource = DataSource(aConnectionString);
        }

        public ConnectionState State
        {
            get { return sqlite == null ? ConnectionState.Closed : sqlite.State; }
        }

        public void Open()
        {
            if (!File.Exists(dataSource))
            {
                // A missing file throws FileNotFoundException in this stub, whereas OleDb reports
                // it as an OleDbException.
                throw new FileNotFoundException(string.Format("Could not find file '{0}'.", dataSource));
            }
            if (sqlite == null)
            {
                sqlite = new SqliteConnection("Data Source=" + dataSource);
            }
            sqlite.Open();
        }

        public void Close()
        {
            if (sqlite != null)
            {
                sqlite.Close();
            }
        }

        // The file named by "Data Source=" in an ACE/Jet connection string.
        internal static string DataSource(string aConnectionString)
        {
            return Regex.Match(aConnectionString, "Data Source=([^;]*)").Groups[1].Value;
        }

        internal int Execute(string aSql)
        {
            using (SqliteCommand command = new SqliteCommand(Translate(aSql), sqlite))
            {
                return command.ExecuteNonQuery();
            }
        }

        internal DataTable Select(string aSql, string aTable)
        {
            DataTable table = new DataTable(aTable);
            using (SqliteCommand command = new SqliteCommand(Translate(aSql), sqlite))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                Type[] types = new Type[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    types[i] = AccessType(reader.GetDataTypeName(i), reader.GetFieldType(i));
                    table.Columns.Add(reader.GetName(i), types[i]);
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        values[i] = reader.IsDBNull(i) ? DBNull.Value : Convert.ChangeType(reader.GetValue(i), types[i], CultureInfo.InvariantCulture);
                    }
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        // The .NET type Access gives a column of this declared type; expressions keep SQLite's.
        private static Type AccessType(string aDeclaredType, Type aSqliteType)
        {
            switch (Regex.Match(aDeclaredType, @"^\w*").Value.ToUpperInvariant())
            {
                case "INTEGER":
                case "LONG": return typeof(int);
                case "BYTE": return typeof(byte);
                case "SINGLE": return typeof(float);
                case "DOUBLE": return typeof(double);
                case "DATETIME": return typeof(DateTime);
                case "YESNO": return typeof(bool);
                case "TEXT": return typeof(string);
                default: return aSqliteType;
            }
        }

        // #date# literals, and quoted values going into the Date/Time columns of an insert or update, as stored dates.
        private string Translate(string aSql)
        {
            string sql = Regex.Replace(aSql, TEXT + "|#([^#]*)#", m => m.Groups[1].Success ? DateText(m.Groups[1].Value) : m.Value);
            Match insert = Regex.Match(sql, @"^insert into \[(\w+)\] \((.*?)\) values \((.*)\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match update = Regex.Match(sql, @"^update \[(\w+)\]", RegexOptions.IgnoreCase);
            if (insert.Success)
            {
                List<string> dates = DateColumns(insert.Groups[1].Value);
                string[] fields = insert.Groups[2].Value.Split(',');
                MatchCollection values = Regex.Matches(insert.Groups[3].Value, TEXT + @"|[^,\s][^,]*");
                string[] result = new string[values.Count];
                for (int i = 0; i < values.Count; i++)
                {
                    result[i] = dates.Contains(fields[i].Trim(' ', '[', ']')) && values[i].Value.StartsWith("'") ? DateText(Unquote(values[i].Value)) : values[i].Value;
                }
                sql = string.Format("insert into [{0}] ({1}) values ({2})", insert.Groups[1].Value, insert.Groups[2].Value, string.Join(", ", result));
            }
            else if (update.Success)
            {
                List<string> dates = DateColumns(update.Groups[1].Value);
                sql = Regex.Replace(sql, TEXT + @"|\[(\w+)\]\s*=\s*(" + TEXT + ")",
                    m => m.Groups[1].Success && dates.Contains(m.Groups[1].Value) ? string.Format("[{0}] = {1}", m.Groups[1].Value, DateText(Unquote(m.Groups[2].Value))) : m.Value);
            }
            return sql;
        }

        private List<string> DateColumns(string aTable)
        {
            List<string> columns = new List<string>();
            using (SqliteCommand command = new SqliteCommand(string.Format("pragma table_info([{0}])", aTable), sqlite))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (AccessType(reader.GetString(2), null) == typeof(DateTime))
                    {
                        columns.Add(reader.GetString(1));
                    }
                }
            }
            return columns;
        }

        private static string DateText(string aText)
        {
            DateTime date;
            if (!DateTime.TryParse(aText, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                // Text that does not parse as a date throws InvalidCastException here, whereas
                // OleDb raises this message as an OleDbException.
                throw new InvalidCastException("Data type mismatch in criteria expression.");
            }
            return string.Format(CultureInfo.InvariantCulture, "'{0:yyyy-MM-dd HH:mm:ss}'", date);
        }

        private static string Unquote(string aText)
        {
            return aText.Substring(1, aText.Length - 2).Replace("''", "'");
        }
    }

    internal class OleDbCommand
    {
        private string commandText;
        private OleDbConnection connection;

        public OleDbCommand(string aCommandText, OleDbConnection aConnection)
        {
            commandText = aCommandText;
            connection = aConnection;
        }

        public int ExecuteNonQuery()
        {
            return connection.Execute(commandText);
        }

        public object ExecuteScalar()
        {
            DataTable table = connection.Select(commandText, "");
            return table.Rows.Count > 0 ? table.Rows[0][0] : null;
        }
    }

    internal class OleDbDataAdapter : IDisposable
    {
        private string selectCommandText;
        private OleDbConnection selectConnection;

        public OleDbDataAdapter(string aSelectCommandText, OleDbConnection aSelectConnection)
        {
            selectCommandText = aSelectCommandText;
            selectConnection = aSelectConnection;
        }

        public int Fill(DataSet aDataSet, string aSrcTable)
        {
            // Fill needs a connection that is already open in this stub, unlike DbDataAdapter,
            // which opens a closed connection itself and closes it again. It also always adds a
            // new table, so a table name already in the set throws instead of merging the rows
            // into that table.
            DataTable table = selectConnection.Select(selectCommandText, aSrcTable);
            aDataSet.Tables.Add(table);
            return table.Rows.Count;
        }

        public void Dispose()
        {
        }
    }
}
