/*
 * Computes 32-bit CRCs of byte arrays using a polynomial the caller chooses. Every public CRC
 * method first calls BuildCRCList, which refills the shared crc32_table for that polynomial, then
 * runs a byte-wise table loop starting from 0xffffffff. The LSB variants feed bytes as they are,
 * while the MSB variants bit-reverse each byte before the loop and the 32-bit result after it.
 * Overloads with a length and a pad byte process exactly that many bytes, and CRC32_File_Hardware
 * picks one such length by mode.
 */
using System;

namespace EvveLor
{
    public class EvveLorCalculation
    {
        /// <summary>
        /// Lookup table indexed by the low byte of the register XORed with the input byte. Its
        /// contents match the polynomial of the most recent call, since every public method
        /// rebuilds it.
        /// </summary>
        private uint[] crc32_table = new uint[256];

        public EvveLorCalculation()
        {
        }

        /// <summary>
        /// Returns the low nBitCount bits of ulReflect in reverse order, moving bit 0 to bit
        /// nBitCount-1. For example, Reflect(0x03, 8) sets bits 7 and 6, giving 0xC0; input bits
        /// above nBitCount are dropped.
        /// </summary>
        private uint Reflect(uint ulReflect, int nBitCount)
        {
            uint ulValue = 0;

            for (int i = 1; i < (nBitCount + 1); i++)
            {
                if ((ulReflect & 1) == 1)
                    ulValue |= (uint)1 << (nBitCount - i);

                ulReflect >>= 1;
            }
            return ulValue;
        }

        private void BuildCRCList(uint ulPolynomial)
        {
            uint ulCrc, ulTemp1, ulTemp2, ulTemp3;

            for (uint i = 0; i <= 255; i++)
            {
                // Each entry is built MSB first, shifting left from the reflected index placed in
                // the top byte, and is then reflected as a whole, so the table suits the
                // right-shifting loops below.
                ulCrc = Reflect(i, 8);

                crc32_table[i] = ulCrc << 24;

                for (int j = 0; j < 8; j++)
                {
                    ulTemp1 = (crc32_table[i] & 0x80000000);
                    ulTemp2 = (crc32_table[i] << 1);

                    if (ulTemp1 == 0)
                        ulTemp3 = 0;
                    else
                        ulTemp3 = ulPolynomial;

                    crc32_table[i] = (ulTemp2 ^ ulTemp3);
                }
                ulCrc = crc32_table[i];
                crc32_table[i] = Reflect(crc32_table[i], 32);
            }
        }

        public uint CRC32_LSB(byte[] DataBuf, uint ulPolynomial, int SizelLen, byte additional)
        {
            BuildCRCList(ulPolynomial);

            UInt32 ulCRC = 0xffffffff;
            int nLength = DataBuf.Length;

            // Runs exactly SizelLen steps. A shorter array is padded with the additional byte, a
            // longer one is cut off, and a SizelLen of zero or less returns 0xffffffff.
            for (int nCount = 0; nCount < SizelLen; nCount++)
            {
                if (nCount >= nLength)
                {
                    ulCRC = crc32_table[(ulCRC ^ additional) & 0xff] ^ (ulCRC >> 8);
                }
                else
                {
                    ulCRC = crc32_table[(ulCRC ^ DataBuf[nCount]) & 0xff] ^ (ulCRC >> 8);
                }
            }
            return ulCRC;
        }

        public uint CRC32_LSB(byte[] DataBuf, uint ulPolynomial)
        {
            BuildCRCList(ulPolynomial);

            UInt32 ulCRC = 0xffffffff;
            int nLength = DataBuf.Length;

            for (int nCount = 0; nCount < nLength; nCount++)
            {
                ulCRC = crc32_table[(ulCRC ^ DataBuf[nCount]) & 0xff] ^ (ulCRC >> 8);
            }

            return ulCRC;
        }

        public uint CRC32_MSB(byte[] DataBuf, uint ulPolynomial, int SizelLen, byte additional)
        {
            uint data;

            BuildCRCList(ulPolynomial);

            UInt32 ulCRC = 0xffffffff;
            int nLength = DataBuf.Length;

            for (int nCount = 0; nCount < SizelLen; nCount++)
            {
                if (nCount >= nLength)
                {
                    data = Reflect(additional, 8);
                }
                else
                {
                    data = Reflect(DataBuf[nCount], 8);
                }

                ulCRC = crc32_table[(ulCRC ^ data) & 0xff] ^ (ulCRC >> 8);
            }

            // Reflecting the register back puts the result in MSB-first bit order.
            ulCRC = Reflect(ulCRC, 32);

            return ulCRC;
        }

        public uint CRC32_MSB(byte[] DataBuf, uint ulPolynomial)
        {
            uint data;

            BuildCRCList(ulPolynomial);

            UInt32 ulCRC = 0xffffffff;
            int nLength = DataBuf.Length;

            for (int nCount = 0; nCount < nLength; nCount++)
            {
                data = Reflect(DataBuf[nCount], 8);
                ulCRC = crc32_table[(ulCRC ^ data) & 0xff] ^ (ulCRC >> 8);
            }

            ulCRC = Reflect(ulCRC, 32);

            return ulCRC;
        }

        public uint CRC32_MSB(byte[] DataBuf)
        {
            uint data;

            BuildCRCList(79764919);

            UInt32 ulCRC = 0xffffffff;
            int nLength = DataBuf.Length;

            for (int nCount = 0; nCount < nLength; nCount++)
            {
                data = Reflect(DataBuf[nCount], 8);
                ulCRC = crc32_table[(ulCRC ^ data) & 0xff] ^ (ulCRC >> 8);
            }

            ulCRC = Reflect(ulCRC, 32);

            return ulCRC;
        }



        public uint CRC32_File_Hardware(uint Mode, byte[] DataBuf)
        {
            uint Calc = 0;

            // Each mode picks a different byte count, padded with zero bytes. Any other mode
            // leaves Calc at 0.
            switch (Mode)
            {
                case 0:
                    Calc = CRC32_MSB(DataBuf, 79764919, 64508, 0);
                    break;
                case 1:
                    Calc = CRC32_MSB(DataBuf, 79764919, 63484, 0);
                    break;
                case 2:
                    Calc = CRC32_MSB(DataBuf, 79764919, 61436, 0);
                    break;
                case 3:
                    Calc = CRC32_MSB(DataBuf, 79764919, 65532, 0);
                    break;
            }

            return Calc;
        }



    }
}
