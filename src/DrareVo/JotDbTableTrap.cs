/*
 * Reads the Trap table through the inherited SqlSelect and SqlOrder helpers, which return
 * DataTables. The public field constants name the table's columns. Get and GetCodes each run a
 * single query and share no state.
 */
using System.Data;

namespace DrareVo
{
    internal class JotDbTableTrap : JotDbTable
    {
        private const string TB_TRAP = "Trap";
        public const string FLD_ID = "trap_id";
        public const string FLD_CODE = "trap_code";
        public const string FLD_NAME = "trap_name";
        public const string FLD_TYPE = "trap_type";
        public const string FLD_RINGS = "trap_rings";
        public const string FLD_FRAME = "trap_frame";
        public const string FLD_MESH = "trap_mesh";
        public const string FLD_BOTTOM_RING_DIAMETER = "trap_bottom_ring_diameter";
        public const string FLD_TOP_RING_DIAMETER = "trap_top_ring_diameter";
        public const string FLD_HEIGHT = "trap_height";
        public const string FLD_LENGT = "trap_length";
        public const string FLD_WIDTH = "trap_width";
        public const string FLD_TUNNELS = "trap_tunnels";
        public const string FLD_ORDER = "trap_order";

        public const FieldType TYPE_UNIT_ID = FieldType.Integer;
        public const FieldType TYPE_UNIT_CODE = FieldType.String;
        public const FieldType TYPE_UNIT_DESCRIPTION = FieldType.String;

        public JotDbTableTrap()
            : base()
        {

        }

        public DataTable Get()
        {
            // An empty column array and an empty filter string are passed, so which columns and
            // rows come back depends on how SqlSelect treats them; rows are sorted by FLD_ORDER.
            return SqlSelect(TB_TRAP, new string[] { }, "", SqlOrder(FLD_ORDER));
        }

        public DataTable GetCodes()
        {
            // Asks only for FLD_CODE and sorts by that same column.
            return SqlSelect(TB_TRAP, new string[] { FLD_CODE }, "", SqlOrder(FLD_CODE));
        }
    }
}
