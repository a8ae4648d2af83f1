namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Byte order helpers.
    /// </summary>
    public static class ByteSwapper
    {
        /// <summary>
        /// Swaps two elements of an array in place.
        /// </summary>
        public static void SwapArrayElements(byte[] data, int first, int second)
        {
            byte held = data[first];
            data[first] = data[second];
            data[second] = held;
        }
    }
}
