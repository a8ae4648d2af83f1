using GALRAVIO.Helpers;
using Xunit;

namespace GALRAVIO.Tests
{
    public class FlasherTests
    {
        [Fact]
        public void S3RecordGivesItsAddressAndWordSwappedData()
        {
            // Count 09, address 0x80001000 (at or above 0x80000000), data 01 02 03 04, checksum 5C.
            Assert.True(Flasher.SrecordToByteArray("S30980001000010203045C", out ulong size, out ulong address, out byte[] data));

            Assert.Equal(4UL, size);
            Assert.Equal(0x80001000UL, address);
            Assert.Equal(new byte[] { 0x02, 0x01, 0x04, 0x03 }, data);
        }

        [Theory]
        [InlineData("S30980001000010203045D")] // bad checksum
        [InlineData("S309800010000102035C")]   // shorter than its count says
        [InlineData("S107000001020304EE")]     // not an S3 record
        public void RecordsThatAreNotGoodS3AreRefused(string line)
        {
            Assert.False(Flasher.SrecordToByteArray(line, out _, out _, out _));
        }
    }
}
