/*
 * Loads every row of the Weight table ordered by unit_id, passing no column list and no filter to
 * the base SqlSelect.
 */
using System.Data;

namespace DrareVo
{
    internal class JotDbTableWeight : JotDbTable
    {
        private const string TB_WEIGHT = "Weight";
        public const string FLD_ID = "unit_id";

        public JotDbTableWeight()
            : base()
        {

        }

        public DataTable Get()
        {
            return SqlSelect(TB_WEIGHT, new string[] { }, "", SqlOrder(FLD_ID));
        }
    }
}
