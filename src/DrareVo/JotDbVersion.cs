/*
 * Reads the version field from the Version table; the database is accepted only when it equals
 * JotDbLog.VERSION.
 */
namespace DrareVo
{
    internal class JotDbVersion : JotDbTable
    {
        private const string TB_VERSION = "Version";
        public const string FLD_VERSION = "version";

        public JotDbVersion()
            : base()
        {

        }

        public bool IsCorrectVersion()
        {
            return SqlSelect(TB_VERSION, FLD_VERSION, "") == JotDbLog.VERSION;
        }
    }
}
