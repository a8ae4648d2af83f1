using System;
using System.Linq;
using GALRAVIO.Models;
using Xunit;

namespace GALRAVIO.Tests
{
    public class HeaderInfoTests
    {
        // MainWindow finds the profile markers among HeaderInfo's properties by these names,
        // ignoring case, and reads each as a sample number through Convert.ToDouble.
        private static readonly string[] MarkerNames = { "StartofCycle", "StartControl", "EndControl", "EndOfCycle" };

        [Fact]
        public void TheFourMarkersAreFoundByMainWindowsNamesAndReadAsNumbers()
        {
            var header = new HeaderInfo { StartOfCycle = 10, StartControl = 20, EndControl = 30, EndOfCycle = 40 };

            var markers = typeof(HeaderInfo).GetProperties()
                .Where(p => MarkerNames.Any(n => n.ToLowerInvariant() == p.Name.ToLowerInvariant())).ToArray();

            Assert.Equal(4, markers.Length);
            Assert.Equal(new[] { 10d, 20d, 30d, 40d }, markers.Select(p => Convert.ToDouble(p.GetValue(header, null))).OrderBy(v => v));
        }

        [Fact]
        public void ClearLeavesNoTraceNameOrMarkerOfTheLastProfile()
        {
            var header = new HeaderInfo { StartOfCycle = 5, EndOfCycle = 9, SampleInterval_ms = 20, NumHeaderLines = 12, IsReference = true };
            header.Tracenames.Add("Concentration (%)");

            header.Clear();

            Assert.Empty(header.Tracenames);
            Assert.Equal(0ul, header.StartOfCycle);
            Assert.Equal(0ul, header.EndOfCycle);
            Assert.Equal(0u, header.SampleInterval_ms);
            Assert.Equal(0, header.NumHeaderLines);
            Assert.False(header.IsReference);
        }
    }
}
