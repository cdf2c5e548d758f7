/*
 * Holds one test record as plain public fields, one for each of the six grid columns.
 */
namespace TORRERIX {
    /**
* @description: 一条测试记录.
**/
    public class RecordData {
        public int index;
        public int gear;
        public int duration;
        public float current;
        public string resistance;
        public string testTime;
    }
}
