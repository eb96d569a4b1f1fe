/*
 * Carries a grid name and a row index together; the constructor stores both as given.
 */
namespace DrareVo
{
    public class SynchronizeRow
    {
        public string gridName;
        public int rowIndex;
        public SynchronizeRow(string aGridName, int aRowIndex)
        {
            gridName = aGridName;
            rowIndex = aRowIndex;
        }
    }
}
