/*
 * Pins the marshalled sizes of the two reply headers, 18 and 4 bytes, which TablesTests skips
 * before reading a reply payload.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace GALRAVIO.Tests
{
    public class ReplyHeadersTests
    {
        [Fact]
        public void ReplyHeadersHaveTheirWireSizes()
        {
            Assert.Equal(18, Marshal.SizeOf(typeof(NetworkReplyHeader)));
            Assert.Equal(4, Marshal.SizeOf(typeof(SerialReplyMessageHeader)));
        }
    }
}
