/*
 * Bundles a grid name, a scroll event's arguments and a current row index into one object with
 * public fields.
 */
using System.Windows.Forms;
namespace DrareVo
{
    public class SynchronizeScroll
    {
        public ScrollEventArgs scrollEventArgs;
        public string gridName;
        public int currentRowIndex;
        /// <summary>
        /// Keeps a reference to the passed event arguments and does not check any value.
        /// </summary>
        public SynchronizeScroll(string aGridName, ScrollEventArgs aScrollEventArgs, int aCurrentRowIndex)
        {
            scrollEventArgs = aScrollEventArgs;
            gridName = aGridName;
            currentRowIndex = aCurrentRowIndex;
        }
    }
}
