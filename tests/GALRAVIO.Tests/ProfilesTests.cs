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
            var connection = new COMMSIntf("127.0.0.1", mGateway.Port, 1, 0, false).Connect(null);
            CommunicationsInterface.ReceiveTimeout(connection, 1500);
            Assert.True(CommunicationsInterface.SendBytes(connection, PumpInformationViewModel.GalravioSerialCommandCode.GET_CURVES, null, 0, false));
            var reply = CommunicationsInterface.ReceiveBytes(connection);
            CommunicationsInterface.ClientDirectClose(connection);
            Assert.Equal(0, BitConverter.ToUInt16(reply, 0));

            // the data after the network (18 bytes) and serial (4 bytes) reply headers
            var curves = CurvesReply.ToDataSet(reply.Skip(22).ToArray());

            Assert.Equal(new[] { "DarkRead", "LightRead", "Delta", "AirSensorRead", "TIR", "TIR_FirstD" },
                curves.Tables.Cast<DataTable>().Select(t => t.TableName));
            for (var c = 0; c < curves.Tables.Count; c++)
            {
                var rows = curves.Tables[c].Rows.Cast<DataRow>().ToList();
                Assert.Equal(Enumerable.Range(1, 128).Select(p => (double)p), rows.Select(r => (double)r["Pixel Position"]));
                Assert.Equal(mUnit.Curves[c].Select(v => (double)v), rows.Select(r => (double)r[curves.Tables[c].TableName]));
            }
        }
    }
}
