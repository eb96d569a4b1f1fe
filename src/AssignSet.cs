/*
 * Pairs a set id with a haul id; the constructor stores both strings unchanged.
 */
using System.Windows.Forms;
namespace DrareVo
{
    public class AssignSet
    {
        public string setId;
        public string haulId;
        public AssignSet(string aSetId, string aHaulId)
        {
            setId = aSetId;
            haulId = aHaulId;
        }
    }
}
