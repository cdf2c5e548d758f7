namespace TORRERIX {
    /**
* @description: CRC-8 校验: 多项式 0x07, 初始值 0, 不反转, 无最终异或.
**/
    public class CRC8Checker {
        /**
* 计算所有字节的CRC-8.
* @param data: 字节数组类型数据
* @return: byte
*/
        public static byte getCRC8(byte[] data) {
            byte crc = 0;
            foreach (var b in data) {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++) {
                    crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ 0x07) : (byte)(crc << 1);
                }
            }
            return crc;
        }

        /**
* 校验数据帧: 最后一个字节是其前面所有字节的CRC-8.
* @param frame: 数据帧
* @return: bool
*/
        public static bool CheckCRC8(byte[] frame) {
            if (frame.Length < 1) return false;
            var data = new byte[frame.Length - 1];
            System.Array.Copy(frame, data, data.Length);
            return getCRC8(data) == frame[frame.Length - 1];
        }
    }
}
