/*
 * Computes a CRC over a byte list fitted to a fixed length and passed to CRC32_MSB with polynomial
 * 0x04C11DB7.
 */
namespace JalvoDex.Utiles
{
    public class CrcUtile
    {
        public static uint getCRC(System.Collections.Generic.List<byte> CodeHex, int CRCLength)
        {
            EvveLor.EvveLorCalculation myCalc = new EvveLor.EvveLorCalculation();
            int transLength = CodeHex.ToArray().Length;
            // -1 takes the list's own length; otherwise the list is cut to CRCLength or, when
            // shorter, zero-padded, e.g. 3 bytes at length 5 end with two zeros.
            if (-1 == CRCLength)
            {
                CRCLength = transLength;
            }
            else
            {
                if (transLength > CRCLength)
                {
                    transLength = CRCLength;
                }
            }
            byte[] crcbytes = new byte[CRCLength];
            for (int i = 0; i < transLength; ++i)
            {
                crcbytes[i] = CodeHex[i];
            }
            for (int i = transLength; i < CRCLength; ++i)
            {
                crcbytes[i] = 0;
            }
            return myCalc.CRC32_MSB(crcbytes, 0x04C11DB7, CRCLength, (byte)0);
        }
    }
}
