/*
 * Computes check values over a whole byte array: a plain byte sum, that sum's low byte, a bitwise
 * CRC-16/XMODEM, and a value from EvveLorCalculation.CRC32_MSB; the methods are static and share
 * no state.
 */
namespace JalvoDex.Utiles
{
    public class CheckSum
    {
        /// <summary>
        /// The uint sum wraps around on very long input, since C# arithmetic is unchecked by
        /// default.
        /// </summary>
        public static uint addCheck(byte[] myByteArray)
        {
            uint checkSum = 0;

            for (int i = 0; i < myByteArray.Length; i++)
            {
                checkSum += myByteArray[i];
            }
            return checkSum;
        }

        public static int getCRC16_XMODEM(byte[] bytes)
        {
            //CRC-16/XMODEM []  Poly:0x1021, Init:0x0000,  Refin:False, Refout:False  Xorout:0x0000

            int i;
            int m_CRC16 = 0;
            // 4129 is 0x1021, the polynomial named in the comment above.
            int m_GenPoly = 4129;

            for (int j = 0; j < bytes.Length; ++j)//bytes.Length为待校验文件长度
            {
                byte val = bytes[j];
                for (i = 0; i < 8; ++i)
                {
                    // Takes bits most significant first; when the bit leaving position 15 differs
                    // from the input bit, the shifted register is XORed with the polynomial.
                    bool bit = ((val >> (7 - i)) & 1) == 1;
                    bool c15 = ((m_CRC16 >> 15) & 1) == 1;
                    m_CRC16 <<= 1;
                    if (c15 ^ bit)
                        m_CRC16 ^= m_GenPoly;
                }
            }
            // The int register grows past 16 bits while shifting, so only the low 16 bits are kept
            // at the end.
            m_CRC16 &= 0xffff;
            return m_CRC16;
        }

        public static uint addRemainderCheck(byte[] myByteArray)
        {
            uint checkSum = 0;

            for (int i = 0; i < myByteArray.Length; i++)
            {
                checkSum += myByteArray[i];
            }
            // Keeps only the low byte, e.g. bytes 0xFF and 0x02 sum to 0x101 and give 0x01.
            checkSum %= 0x100;

            return checkSum;

        }

        public static uint getCRC32Check(byte[] myByteArray)
        {
            EvveLor.EvveLorCalculation myCalc = new EvveLor.EvveLorCalculation();

            uint crc = myCalc.CRC32_MSB(myByteArray);

            return crc;
        }

    }
}
