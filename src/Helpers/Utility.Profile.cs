namespace GALRAVIO.Helpers
{
    public static partial class Utility
    {
        /// <summary>
        /// Decodes a profile trace sent with encoding 1, the unit's plain run-length coding of
        /// 16-bit words: a sequence of (count, value) pairs of little-endian UInt16 words, each pair
        /// standing for count copies of value. (Encoding 0 is plain UInt16 samples, not decoded.)
        /// Fills decoded with up to size samples and returns how many samples the data stands for,
        /// so that anything but size tells of data that is short or overruns.
        /// </summary>
        public static uint DecodeProfileData(ushort[] data, out ushort[] decoded, uint size)
        {
            decoded = new ushort[size];
            uint count = 0;
            for (var i = 0; i + 1 < data.Length; i += 2)
            {
                for (var copy = 0; copy < data[i]; copy++, count++)
                {
                    if (count < size)
                        decoded[count] = data[i + 1];
                }
            }
            return count;
        }
    }
}
