using System.Text;

namespace BrasaRex.Services
{
    /// <summary>
    /// Checksums sent with the MFAO data (MFAOInfoEntity.MFAOCode).
    /// </summary>
    public static class ChecksumUtils
    {
        /// <summary>
        /// CRC-16 over the UTF-8 bytes, MSB first, no reflection and no final XOR, as four
        /// uppercase hex digits. With 0x1021 and 0xFFFF (CCITT-FALSE), "123456789" gives "29B1".
        /// </summary>
        public static string CalcCRC16(string input, ushort polynominal, ushort initialValue)
        {
            ushort crc16 = initialValue;
            foreach (byte b in Encoding.UTF8.GetBytes(input))
            {
                crc16 ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                {
                    crc16 = (crc16 & 0x8000) != 0 ? (ushort)((crc16 << 1) ^ polynominal) : (ushort)(crc16 << 1);
                }
            }
            return crc16.ToString("X4");
        }
    }
}
