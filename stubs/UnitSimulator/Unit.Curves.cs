// Stand-in unit: GET_CURVES, the sensor's curves over its pixels.
using System;
using System.Linq;
using GALRAVIO.ViewModels;

namespace UnitSimulator
{
    public partial class Unit
    {
        /// <summary>
        /// The curves in the reply's order (dark read, light read, their delta, air sensor read,
        /// TIR and its first derivative), 128 pixels each: a light edge near pixel 60 over a
        /// small dark level.
        /// </summary>
        public float[][] Curves = GenerateCurves(128);

        private static float[][] GenerateCurves(int pixels)
        {
            var dark = Enumerable.Range(0, pixels).Select(i => 0.02f + 0.001f * (i % 5)).ToArray();
            var light = Enumerable.Range(0, pixels).Select(i => (float)(0.1 + 0.8 / (1 + Math.Exp((i - 60) / 4.0)))).ToArray();
            var delta = light.Select((v, i) => v - dark[i]).ToArray();
            var air = Enumerable.Range(0, pixels).Select(i => (float)(0.95 - 0.002 * Math.Abs(i - 64))).ToArray();
            var tir = delta.Select((v, i) => v / air[i]).ToArray();
            var firstDerivative = tir.Select((v, i) => i == 0 ? 0 : v - tir[i - 1]).ToArray();
            return new[] { dark, light, delta, air, tir, firstDerivative };
        }

        /// <summary>Reply data: each curve's pixels as floats, one curve after the other.</summary>
        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.GET_CURVES)]
        private ushort CurvesRead(byte[] data, out byte[] reply)
        {
            reply = Curves.SelectMany(curve => curve).SelectMany(v => BitConverter.GetBytes(v)).ToArray();
            return 0;
        }
    }
}
