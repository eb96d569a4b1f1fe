/*
 * Connects to an Access database file over OLE DB and turns table names, field lists and values
 * into SQL text for creating, selecting, inserting, updating and deleting. The protected Sql*
 * helpers build statements with the private Set* quoting helpers and the Sql*Cmd templates, then
 * hand them to GetTable, GetValue or UpdateTable, which each call ConnectionOpen first.
 * ConnectionOpen builds one shared connection the first time from ConnectionString, DbDirectory,
 * DbFileName and the text from GetDbId, and reuses that same object afterwards. Database errors
 * inside these helpers are caught, written to jotDump and raised through the Error event, and show
 * up as null, an empty string or no effect. DbDirectory and DbFileName must be set before the
 * first database call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Text;
using System.Windows;
using Microsoft.Reporting.WinForms;
using ADOX;

namespace DrareVo
{
    public class JotDb : IDisposable
    {
        /// <summary>
        /// Chooses how SetValue and SqlInsert render a value: String and Date are quoted, Integer
        /// and Single are left bare, and an empty value becomes NULL except where noted.
        /// </summary>
        public enum FieldType
        {
            Boolean = 0,
            Date = 1,
            Single = 2,
            String = 3,
            Integer = 4
        }

        public delegate void ErrorEventHandler(String aMessage);

        private const String errorDatabaseNotFound = "Database file not found";
        /// <summary>
        /// Backing delegate for the Error event; it is null while no handler is attached, so every
        /// caller checks it before invoking.
        /// </summary>
        private ErrorEventHandler errorEventHandler;

        /// <summary>
        /// Stays null until the first ConnectionOpen and is never reset afterwards, so the first
        /// successful build fixes the file and password for the life of this object.
        /// </summary>
        private OleDbConnection connection;
        /// <summary>
        /// Receives each SQL statement before it runs and each error message, with a prefix naming
        /// the step that produced it.
        /// </summary>
        private JotDump jotDump;

        /// <summary>
        /// Handlers run synchronously inside the failing call and receive messages prefixed with
        /// the step, such as "Open:", "GetTable:", "Update:" or "Report".
        /// </summary>
        public event ErrorEventHandler Error
        {
            add
            {
                errorEventHandler += value;
            }
            remove
            {
                errorEventHandler -= value;
            }
        }

        /// <summary>
        /// Sets the connection template and the dump category, then calls GetDbId, so a settings
        /// value too short to yield 20 characters makes construction throw.
        /// </summary>
        public JotDb()
        {
            connection = null;
            // The three placeholders are filled by ConnectionOpen with DbDirectory, DbFileName and
            // GetDbId, in that order.
            ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;" +
                               "Data Source={0}{1};" +
                               "Jet OLEDB:" +
                               "Database Password={2}";
            jotDump = new JotDump();
            jotDump.DumpClass = JotDump.DumpClassType.Db;
            GetDbId();
        }

        public String ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Joined directly to DbFileName with no separator, so it must end with a path separator;
        /// for example "data\\" plus "a.mdb" gives "data\\a.mdb".
        /// </summary>
        public String DbDirectory { get; set; }

        public String DbFileName { get; set; }

        /// <summary>
        /// Closes without discarding the connection object, so a later ConnectionOpen reopens the
        /// same connection with the same settings.
        /// </summary>
        public void ConnectionClose()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns an empty string on success or the exception message on failure; if the
        /// connection cannot be opened it also returns empty, and the failure is reported only
        /// through Error. The field list is inserted into the SQL unchanged.
        /// </summary>
        public String CreateTable(String aTable, String aFieldList)
        {
            String error = "";
            if (ConnectionOpen())
            {
                try
                {
                    String sql = String.Format("create table [{0}] ({1})", aTable, aFieldList);
                    jotDump.Write(sql);
                    new OleDbCommand(sql, connection).ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    jotDump.Write(e.Message);
                    error = e.Message;
                }
            }
            return error;
        }

        /// <summary>
        /// Used only by CreateDb; unlike ConnectionString it has no password placeholder and takes
        /// just the directory and file name.
        /// </summary>
        private String CONNECT_DB_MDB_CREATE = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                               "Data Source={0}{1};" +
                                               "Jet OLEDB:Engine Type=5";

        public String GetDbfile()
        {
            return String.Format("{0}{1}",
                                 DbDirectory,
                                 DbFileName);
        }

        /// <summary>
        /// Returns false when the file is missing or cannot be opened, and in that case it also
        /// raises Error.
        /// </summary>
        public Boolean isExists()
        {
            return ConnectionOpen();
        }

        public void Dispose()
        {
            ConnectionClose();
        }

        /// <summary>
        /// The where text is required, because SqlDeleteCmd always writes "where" followed by it.
        /// </summary>
        protected void SqlDelete(String aTable, String aSqlWhere)
        {
            UpdateTable(aTable,
                        SqlDeleteCmd(aTable,
                                     aSqlWhere));
        }

        /// <summary>
        /// Field names are bracketed, and values are rendered by position using aDataType[i], so
        /// aValues and aDataType must be the same length.
        /// </summary>
        protected void SqlInsert(String aTable,
                                  List<String> aFields,
                                  List<String> aValues,
                                  List<FieldType> aDataType)
        {
            String fields = "";
            String values = "";
            foreach (String f in aFields)
            {
                fields = String.Format("{0}{1}{2}",
                                       fields,
                                       fields.Length > 0 ? ", " : "",
                                       SetField(f));
            }
            for(int i = 0; i < aValues.Count; i++)
            {
                // Integer, Single and empty Date values go through SetValueNull and are left bare,
                // so "" becomes NULL and "5" stays 5; every other value is quoted, so an empty
                // String field is inserted as '' rather than NULL.
                values = String.Format("{0}{1}{2}",
                                       values,
                                       values.Length > 0 ? ", " : "",
                                       aDataType[i] == FieldType.Integer || aDataType[i] == FieldType.Single || (aDataType[i] == FieldType.Date && aValues[i].Length == 0) ? SetValueNull(aValues[i])
                                                                                                              : SetValueQuote(aValues[i]));
            }

            UpdateTable(aTable,
                        SqlInsertCmd(aTable,
                                      fields,
                                      values));

        }

        /// <summary>
        /// Each field is paired by index with its value and type, so all three lists must match
        /// aFields in length. The where clause is added only when aSqlWhere is not empty.
        /// </summary>
        protected void SqlUpdate(String aTable,
                                  List<String> aFields,
                                  List<String> aValues,
                                  List<FieldType> aFieldType,
                                  String aSqlWhere)
        {
            String sqlSet = "";
            for (int i = 0; i < aFields.Count; i++)
			{
                // Each pair starts with a space and later pairs are also preceded by ", "; fields
                // a and b with "5" as Integer and "" as String give " [a] = 5,  [b] = NULL".
                sqlSet = String.Format("{0}{1} [{2}] = {3}",
                                       sqlSet,
                                       i > 0 ?  ", " : "",
                                       aFields[i],
                                       SetValue(aValues[i],
                                                aFieldType[i]));
			}

            UpdateTable(aTable,
                         String.Format("update [{0}] set {1}{2}",
                                       aTable,
                                       sqlSet,
                                       aSqlWhere.Length > 0 ? (" where " + aSqlWhere) : ""));
        }

        /// <summary>
        /// The date is written between # signs, the form Access SQL uses for date literals, with a
        /// month-name, day, year pattern.
        /// </summary>
        protected void SqlUpdate(String aTable,
                                  String aField,
                                  DateTime aDateTime,
                                  String aSqlWhere)
        {
            UpdateTable(aTable,
                         SqlUpdateCmd(aTable,
                                       aField,
                                       String.Format("#{0}#",
                                                     aDateTime.ToString("MMM-dd-yyy")),
                                       aSqlWhere));
        }

        /// <summary>
        /// Invariant culture keeps a dot as the decimal mark whatever the local culture is, and
        /// three decimals are always written, so 2.5 becomes 2.500.
        /// </summary>
        protected void SqlUpdate(String aTable,
                                  String aField,
                                  Single aSingle,
                                  String aSqlWhere)
        {
            UpdateTable(aTable,
                         SqlUpdateCmd(aTable,
                                       aField,
                                       aSingle.ToString("0.000", CultureInfo.InvariantCulture),
                                       aSqlWhere));
        }

        /// <summary>
        /// The value is written bare as True or False.
        /// </summary>
        protected void SqlUpdate(String aTable,
                                  String aField,
                                  Boolean aBoolean,
                                  String aSqlWhere)
        {
            UpdateTable(aTable,
                         SqlUpdateCmd(aTable,
                                       aField,
                                       aBoolean.ToString(),
                                       aSqlWhere));
        }

        protected void SqlUpdate(String aTable,
                                  String aField,
                                  int aNumber,
                                  String aSqlWhere)
        {
            UpdateTable(aTable,
                         SqlUpdateCmd(aTable,
                                       aField,
                                       aNumber.ToString(),
                                       aSqlWhere));
        }

        /// <summary>
        /// Single quotes inside the value are doubled and the whole value is quoted, so it's
        /// becomes 'it''s'.
        /// </summary>
        protected void SqlUpdate(String aTable,
                                  String aField,
                                  String aValue,
                                  String aSqlWhere)
        {
            UpdateTable(aTable,
                         SqlUpdateCmd(aTable,
                                       aField,
                                       String.Format("'{0}'",
                                                     SetValue(aValue)),
                                       aSqlWhere));
        }

        /// <summary>
        /// Sets the field to NULL for the rows that match.
        /// </summary>
        protected void SqlUpdate(String aTable,
                                  String aField,
                                  String aSqlWhere)
        {
            UpdateTable(aTable,
                         SqlUpdateCmd(aTable,
                                       aField,
                                       "NULL",
                                       aSqlWhere));
        }

        /// <summary>
        /// With no fields given, SqlSelectCmd falls back to "*", so every column of the table is
        /// returned.
        /// </summary>
        protected DataTable SqlSelect(String aTable)
        {
            return GetTable(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           "",
                                           "",
                                           ""));
        }

        protected DataTable SqlSelect(String aTable,
                                       String[] aFields)
        {
            return GetTable(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           SetField(aFields),
                                           "",
                                           ""));
        }

        protected DataTable SqlSelect(String aTable,
                                       String[] aFields,
                                       String aSqlWhere)
        {
            return GetTable(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           SetField(aFields),
                                           aSqlWhere,
                                           ""));
        }

        protected DataTable SqlSelect(String aTable,
                                       String[] aFields,
                                       String aSqlWhere,
                                       String sqlOrder)
        {
            return GetTable(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           SetField(aFields),
                                           aSqlWhere,
                                           sqlOrder));
        }

        /// <summary>
        /// Combines plain columns, which are bracketed, with raw expressions, which are passed
        /// through unchanged, in one select list.
        /// </summary>
        protected DataTable SqlSelect(String aTable,
                                       String[] aFields,
                                       String[] aExpressions)
        {
            String fields = "";
            // When both arrays are empty, fields stays empty and SqlSelectCmd selects "*"; for
            // example, fields {"a"} with expressions {"count(*)"} give "[a], count(*)".
            if (aFields.Length == 0 && aExpressions.Length > 0)
            {
                fields = SetExpression(aExpressions);
            }
            else if (aFields.Length > 0 && aExpressions.Length == 0)
            {
                fields = SetField(aFields);
            }
            else if(aFields.Length > 0 && aExpressions.Length > 0)
            {
                fields = String.Format("{0}, {1}", SetField(aFields), SetExpression(aExpressions));
            }
            return GetTable(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           fields,
                                           "",
                                           ""));
        }

        /// <summary>
        /// Builds the select list with the same rules as the three-argument overload, then adds the
        /// optional where and order clauses.
        /// </summary>
        protected DataTable SqlSelect(String aTable,
                                       String[] aFields,
                                       String[] aExpressions,
                                       String aSqlWhere,
                                       String SqlOrder)
        {
            String fields = "";
            if (aFields.Length == 0 && aExpressions.Length > 0)
            {
                fields = SetExpression(aExpressions);
            }
            else if (aFields.Length > 0 && aExpressions.Length == 0)
            {
                fields = SetField(aFields);
            }
            else if (aFields.Length > 0 && aExpressions.Length > 0)
            {
                fields = String.Format("{0}, {1}", SetField(aFields), SetExpression(aExpressions));
            }
            return GetTable(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           fields,
                                           aSqlWhere,
                                           SqlOrder));
        }

        /// <summary>
        /// aTable only names the returned DataTable. Fields, join columns, where and order text go
        /// into the SQL unchanged, and both the where and order by clauses are always written, so
        /// aSqlWhere and aOrderBy must not be empty.
        /// </summary>
        protected DataTable SqlSelectInnerJoin(String aTable,
                                                String aFields,
                                                String aJoinTable1,
                                                String aJoinTable2,
                                                String aOnField1,
                                                String aOnField2,
                                                String aSqlWhere,
                                                String aOrderBy)
        {
            return GetTable(aTable,
                            String.Format("select {0} from [{1}] inner join [{2}] on {3} = {4} where {5} order by {6} ",
                                          aFields,
                                          aJoinTable1,
                                          aJoinTable2,
                                          aOnField1,
                                          aOnField2,
                                          aSqlWhere,
                                          aOrderBy));
        }

        /// <summary>
        /// aFrom is inserted unchanged, so it can hold a bracketed name or a join; the group by,
        /// having and order by clauses are added only when their text is not empty.
        /// </summary>
        protected DataTable SqlSelectGroup(String aTable,
                                            String aFields,
                                            String aFrom,
                                            String aGroupBy,
                                            String aHaving,
                                            String aOrderBy)
        {
            return GetTable(aTable,
                            String.Format("select {0} from {1}{2}{3}{4}",
                                          aFields,
                                          aFrom,
                                          aGroupBy.Length > 0 ? String.Format(" group by {0}", aGroupBy) : "",
                                          aHaving.Length > 0 ? String.Format(" having {0}", aHaving) : "",
                                          aOrderBy.Length > 0 ? String.Format(" order by {0}", aOrderBy) : ""));
        }

        /// <summary>
        /// Returns the first column of the first row as text through GetValue, or null when the
        /// query fails.
        /// </summary>
        protected String SqlSelect(String aTable,
                                    String aField,
                                    String aSqlWhere)
        {
            return GetValue(aTable,
                             SqlSelectCmd(SetField(aTable),
                                           SetField(aField),
                                           aSqlWhere,
                                           ""));
        }

        /// <summary>
        /// Fills a new DataSet and wraps its first table in a ReportDataSource named after
        /// aDbTable. Returns null when the connection cannot be opened or the query fails.
        /// </summary>
        protected ReportDataSource GetReport(String aDbTable,
                                             String aSqlCmd)
        {
            if (ConnectionOpen())
            {
                try
                {
                    jotDump.Write(String.Format("Report {0}", aSqlCmd));
                    DataSet ds = new DataSet();
                    OleDbDataAdapter sqlData = new OleDbDataAdapter(aSqlCmd, connection);
                    sqlData.Fill(ds, aDbTable);
                    // The connection is closed after the fill, and the next ConnectionOpen reopens
                    // it because its state is no longer Open.
                    connection.Close();
                    return new ReportDataSource(aDbTable, ds.Tables[0]);
                }
                catch (Exception e)
                {
                    String error = String.Format("Report {0}", e.Message);
                    jotDump.Write(error);
                    if (errorEventHandler != null) errorEventHandler(error);
                }
            }
            return null;
        }

        /// <summary>
        /// Each expression is added after a single space, so {"a = 1", "and", "b = 2"} gives " a =
        /// 1 and b = 2", with a leading space.
        /// </summary>
        protected String SqlWhere(String[] aExpressions)
        {
            if (aExpressions.Length > 0)
            {
                String text = "";
                foreach (String e in aExpressions)
                {
                    text = String.Format("{0} {1}", text, e);
                }
                return text;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns an empty condition when the field or the value is empty, so the caller can leave
        /// that test out; otherwise the value is quoted with its single quotes doubled.
        /// </summary>
        protected String SqlWhere(String aField,
                                   String aOperator,
                                   String aValue)
        {
            return aField.Length > 0 && aValue.Length > 0 ? String.Format("{0} {1} '{2}'", SetField(aField), aOperator, SetValue(aValue)) : "";
        }

        /// <summary>
        /// Only the field is checked, so a value of 0 still produces a condition such as "[n] = 0".
        /// </summary>
        protected String SqlWhere(String aField,
                                   String aOperator,
                                   int aValue)
        {
            return aField.Length > 0 ? String.Format("{0} {1} {2}", SetField(aField), aOperator, aValue.ToString()) : "";
        }

        /// <summary>
        /// Quotes the value through SetValueQuote and returns an empty string when the field or the
        /// value is empty.
        /// </summary>
        protected String SqlWhereQuoteValue(String aField,
                                             String aOperator,
                                             String aValue)
        {
            return aField.Length > 0 && aValue.Length > 0 ? String.Format("{0} {1} {2}",  SetField(aField), aOperator, SetValueQuote(aValue)): "";
        }

        /// <summary>
        /// The whole argument becomes one bracketed name, so "a, b" would turn into "[a, b]" and
        /// not two columns.
        /// </summary>
        protected String SqlOrder(String aFields)
        {
            return aFields.Length > 0 ? SetField(aFields) : "";
        }

        /// <summary>
        /// Produces text such as "[a] desc", or an empty string when no field is given.
        /// </summary>
        protected String SqlOrderDescending(String aFields)
        {
            return aFields.Length > 0 ? String.Format("{0} desc", SqlOrder(aFields)) : "";
        }

        /// <summary>
        /// Builds the connection on the first call only; later calls just reopen it if it is not
        /// already open. A missing file is thrown as FileNotFoundException and caught below, so the
        /// caller sees false and Error is raised.
        /// </summary>
        private Boolean ConnectionOpen()
        {
            Boolean state = false;
            try
            {
                if (connection == null)
                {
                    if (File.Exists(GetDbfile()))
                    {
                        jotDump.Write(String.Format("Open:{0}", DbFileName));
                        connection = new System.Data.OleDb.OleDbConnection(String.Format(ConnectionString,
                                                                                    DbDirectory,
                                                                                    DbFileName,
                                                                                    GetDbId()));
                    }
                    else
                    {
                        throw new FileNotFoundException(errorDatabaseNotFound);
                    }
                }
                // Covers a new connection and one closed by ConnectionClose or GetReport.
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }
                state = connection.State == System.Data.ConnectionState.Open;
            }
            catch (Exception e)
            {
                String error = String.Format("Open:{0}", e.Message);
                jotDump.Write(error);
                if (errorEventHandler != null) errorEventHandler(error);
            }
            return state;
        }

        /// <summary>
        /// Creates a new database file at DbDirectory plus DbFileName through an ADOX catalog.
        /// Returns an empty string on success or the exception message, which is logged but not
        /// raised through Error.
        /// </summary>
        protected String CreateDb()
        {
            String error = "";
            try
            {
                new ADOX.Catalog().Create(String.Format(CONNECT_DB_MDB_CREATE,
                                                         DbDirectory,
                                                         DbFileName));
            }
            catch (Exception e)
            {
                jotDump.Write(String.Format("Create:{0}", e.Message));
                error = e.Message;
            }
            return error;
        }

        /// <summary>
        /// Pairs character i of the settings string with character i plus half the length, XORs
        /// their code values and appends each result as decimal text. For example, 'A' (65) paired
        /// with 'C' (67) appends "2". With an odd length the last character is not used.
        /// </summary>
        private String GetDbId()
        {
            StringBuilder id = new StringBuilder();
            String s = DrareVo.Properties.Settings.Default.DbIdTest;
            for (int i = 0; i < s.Length / 2; i++)
            {
                id.Append((UInt32)s[i] ^ (UInt32)s[i + s.Length / 2]);
            }
            // Returns the first 20 characters, so the built text must be at least that long, or
            // ToString throws.
            return id.ToString(0, 20);
        }

        /// <summary>
        /// Returns null without touching the database when aDbTable is empty, and also when opening
        /// or the query fails; otherwise the result table is named aDbTable.
        /// </summary>
        private DataTable GetTable(String aDbTable,
                                    String aSqlCmd)
        {
            if (aDbTable.Length > 0 && ConnectionOpen())
            {
                try
                {
                    jotDump.Write(String.Format("GetTable:{0}", aSqlCmd));
                    using(DataSet ds = new DataSet())
                    {
                        using (OleDbDataAdapter sqlData = new OleDbDataAdapter(aSqlCmd, connection))
                        {
                            sqlData.Fill(ds, aDbTable);
                            return ds.Tables[aDbTable];
                        }
                    }
                }
                catch (Exception e)
                {
                    String error = String.Format("GetTable:{0}", e.Message);
                    jotDump.Write(error);
                    if (errorEventHandler != null) errorEventHandler(error);
                }
            }
            return null;
        }

        /// <summary>
        /// ExecuteScalar gives null when the query returns no row, and calling ToString on it
        /// throws, so that case is caught, reported through Error, and returns null; a database
        /// NULL in the first cell comes back as an empty string.
        /// </summary>
        private String GetValue(String aDbTable,
                                 String aSqlCmd)
        {
            if (ConnectionOpen())
            {
                try
                {
                    jotDump.Write(String.Format("GetValue:{0}", aSqlCmd));
                    return new OleDbCommand(aSqlCmd, connection).ExecuteScalar().ToString();
                }
                catch (Exception e)
                {
                    String error = String.Format("GetValue:{0}", e.Message);
                    jotDump.Write(error);
                    if (errorEventHandler != null) errorEventHandler(error);
                }
            }
            return null;
        }

        /// <summary>
        /// Failures are not returned to the caller; they show up only in jotDump and through the
        /// Error event.
        /// </summary>
        private void UpdateTable(String aDbTable,
                                 String aSqlCmd)
        {
            if (ConnectionOpen())
            {
                try
                {
                    jotDump.Write(String.Format("Update:{0}", aSqlCmd));
                    new OleDbCommand(aSqlCmd, connection).ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    String error = String.Format("Update:{0}", e.Message);
                    jotDump.Write(error);
                    if (errorEventHandler != null) errorEventHandler(error);
                }
            }
        }

        /// <summary>
        /// Joins raw expressions with ", " without bracketing or escaping them.
        /// </summary>
        private String SetExpression(String[] aExpressions)
        {
            String expressions = "";
            foreach (String field in aExpressions)
            {
                expressions += String.Format("{0}{1}", expressions.Length > 0 ? ", " : "", field);
            }
            return expressions;
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any single quote in it.
        /// </summary>
        private String SetField(String aField)
        {
            return String.Format("[{0}]", aField.Replace("'", "''"));
        }

        /// <summary>
        /// Unlike SqlInsert, this treats an empty String value as NULL rather than ''. Integer and
        /// Single values stay bare, with empty becoming NULL, and Boolean values pass through
        /// unchanged.
        /// </summary>
        private String SetValue(String aValue,
                                 FieldType aFieldType)
        {
            String value = aValue;
            switch (aFieldType)
            {
                case FieldType.String:
                case FieldType.Date:
                    value = aValue.Length > 0 ? SetValueQuote(aValue) : "NULL";
                break;
                case FieldType.Integer:
                case FieldType.Single:
                    value = SetValueNull(value);
                break;
            }
            return value;
        }

        /// <summary>
        /// Brackets each name and joins them with ", ", so {"a", "b"} gives "[a], [b]".
        /// </summary>
        private String SetField(String[] aFields)
        {
            String fields = "";
            foreach (String field in aFields)
            {
                fields += String.Format("{0}{1}", fields.Length > 0 ? ", " : "", SetField(field));
            }
            return fields;
        }

        /// <summary>
        /// Doubles single quotes but adds no outer quotes, so the caller supplies them.
        /// </summary>
        private String SetValue(String aValue)
        {
            return String.Format("{0}", aValue.Replace("'", "''"));
        }

        /// <summary>
        /// Empty becomes the bare word NULL; any other value is returned bare, with its single
        /// quotes doubled.
        /// </summary>
        private String SetValueNull(String aValue)
        {
            return aValue.Length == 0 ? "NULL" : String.Format("{0}", aValue.Replace("'", "''"));
        }

        private String SetValueQuote(String aValue)
        {
            return String.Format("'{0}'", aValue.Replace("'", "''"));
        }

        /// <summary>
        /// The where text is inserted unchanged after "where", so it must not be empty.
        /// </summary>
        private String SqlDeleteCmd(String aTable,
                                     String aWhere)
        {
            return String.Format("delete from {0} where {1}",
                                 SetField(aTable),
                                 aWhere);
        }

        private String SqlInsertCmd(String aTable,
                                     String aFields,
                                     String aValues)
        {
            return String.Format("insert into {0} ({1}) values ({2})",
                                 SetField(aTable),
                                 aFields,
                                 aValues);
        }

        /// <summary>
        /// Empty fields become "*" and empty where or order parts are left out. For example, "[T]",
        /// "[a]", "x = 1", "[a]" give "select [a] from [T] where x = 1 order by [a]".
        /// </summary>
        private String SqlSelectCmd(String aTable,
                                     String aFields,
                                     String aWhere,
                                     String aOrder)
        {
            return String.Format("select {0} from {1} {2} {3}",
                                 aFields.Length > 0 ? aFields : "*",
                                 aTable,
                                 aWhere.Length > 0 ? "where " + aWhere : "",
                                 aOrder.Length > 0 ? "order by " + aOrder : "");
        }

        /// <summary>
        /// The value is inserted as given, so callers must already have quoted or formatted it;
        /// "where" is added only when aWhere is not empty.
        /// </summary>
        private String SqlUpdateCmd(String aTable,
                                     String aField,
                                     String aValue,
                                     String aWhere)
        {
            return String.Format("update {0} set {1} = {2} {3}",
                                 SetField(aTable),
                                 SetField(aField),
                                 aValue,
                                 aWhere.Length > 0 ? "where " + aWhere : "");
        }
    }
}
