using System;
using System.Data;
using System.Linq;
using System.Net;
using GALRAVIO.Helpers;
using GALRAVIO.ViewModels;
using UnitSimulator;
using Xunit;

namespace GALRAVIO.Tests
{
    public class ProfilesTests : IDisposable
    {
        private readonly Unit mUnit = new Unit();
        private readonly Gateway mGateway;

        public ProfilesTests()
        {
            mGateway = new Gateway(mUnit, IPAddress.Loopback, 0);
            mGateway.Start();
        }

        public void Dispose()
        {
            mGateway.Dispose();
        }

        // "Curves/TIR load new": GET_CURVES, then the tables MainWindow binds by curve name,
        // "Pixel Position" against the curve's column.
        [Fact]
        public void CurvesReadFromTheUnitFillTheTablesTheChartsBind()
        {
            // A fresh connection with a 1.5 s receive timeout, closed as soon as the one reply is
            // read.
            var connection = new COMMSIntf("127.0.0.1", mGateway.Port, 1, 0, false).Connect(null);
            CommunicationsInterface.ReceiveTimeout(connection, 1500);
            Assert.True(CommunicationsInterface.SendBytes(connection, PumpInformationViewModel.GalravioSerialCommandCode.GET_CURVES, null, 0, false));
            var data = PumpInformationViewModel.Replies.DecodeReply(CommunicationsInterface.ReceiveBytes(connection), out var returnCode);
            CommunicationsInterface.ClientDirectClose(connection);
            Assert.Equal(0, returnCode);

            var curves = CurvesReply.ToDataSet(data);

            // The table order must follow the unit's Curves order, since the loop below pairs
            // table c with Curves[c].
            Assert.Equal(new[] { "DarkRead", "LightRead", "Delta", "AirSensorRead", "TIR", "TIR_FirstD" },
                curves.Tables.Cast<DataTable>().Select(t => t.TableName));
            for (var c = 0; c < curves.Tables.Count; c++)
            {
                var rows = curves.Tables[c].Rows.Cast<DataRow>().ToList();
                // Each curve has 128 points, numbered from 1 in Pixel Position.
                Assert.Equal(Enumerable.Range(1, 128).Select(p => (double)p), rows.Select(r => (double)r["Pixel Position"]));
                // The unit's values are widened to double before the comparison, to match how the
                // table stores them.
                Assert.Equal(mUnit.Curves[c].Select(v => (double)v), rows.Select(r => (double)r[curves.Tables[c].TableName]));
            }
        }
    }
}
