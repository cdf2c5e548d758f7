using System;

namespace TORRERIX {
    /**
* @description: 数据转换工具类.
**/
    public class DataConversionUtil {
        /**
* 字节数组转为浮点数类型.
* @param byteData: 字节数组类型数据
* @param index: 开始位置
* @return: float
*/
        public static float BytesToFloatLittleEndian(byte[] byteData, int index){
            // BitConverter uses the machine's byte order, which is little-endian on Windows PCs.
            // Positions index through index + 3 must lie inside the array.
            return BitConverter.ToSingle(byteData, index);
        }

        public static float byteToFloat(byte[] data){
            return BitConverter.ToSingle(data, 0);
        }
        
        public static float byteToFloatThousandth(byte[] data){
            // Divides the raw value by 1000: raw 12345 gives 12.345.
            return BitConverter.ToSingle(data, 0)/1000;
        }
        
        public static float byteToFloatMillionth(byte[] data){
            // Divides the raw value by 1,000,000: raw 2500000 gives 2.5.
            return BitConverter.ToSingle(data, 0)/1000000;
        }

        /**
* 字节数组转为无符号16位整数.
* @param byteData: 字节数组类型数据
* @param index: 开始位置
* @return: ushort无符号整数类型
*/
        public static ushort BytesToUInt16LittleEndian(byte[] byteData, int index){
            return BitConverter.ToUInt16(byteData, index);
        }

        /**
* 将高低两个字节转十进制.
* @param lowByte: 低字节 
* @param highByte: 高字节
* @return: int
*/
        public static int bytesToHexAndToDecimal(byte lowByte, byte highByte) {
            //高字节左移8位后与低字节相或
            // The result lies in 0–65535. For example, high 0x01 and low 0x2C give 300.
            return (highByte << 8) | lowByte;
        }
    }
}
