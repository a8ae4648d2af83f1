// Stand-in unit: GET_PROFILE_TRACE_INFO and GET_PROFILE_TRACE.
using System;
using System.Collections.Generic;
using System.Linq;
using GALRAVIO.Models;
using GALRAVIO.ViewModels;

namespace UnitSimulator
{
    public partial class Unit
    {
        /// <summary>The one stored cycle; 0: plain samples, 1: run-length coded.</summary>
        public uint ProfileCycle = 7;
        public ushort ProfileEncoding = 1;
        public ushort ProfileSampleInterval = 100;
        public uint ProfileTime = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

        /// <summary>
        /// Its samples by trace number: concentration low/high words (0, 1), refractive index
        /// low/high words (2, 3), system status (4), fluid temperature (5).
        /// </summary>
        public ushort[][] ProfileSamples = GenerateProfile(1000);

        private static ushort[][] GenerateProfile(int count)
        {
            var concentration = Enumerable.Range(0, count).Select(i => 12000 + i / 100 * 50).ToArray();
            var refractiveIndex = Enumerable.Range(0, count).Select(i => 1333000 + i / 100 * 10).ToArray();
            return new[]
            {
                concentration.Select(v => (ushort)(v & 0xFFFF)).ToArray(),
                concentration.Select(v => (ushort)(v >> 16)).ToArray(),
                refractiveIndex.Select(v => (ushort)(v & 0xFFFF)).ToArray(),
                refractiveIndex.Select(v => (ushort)(v >> 16)).ToArray(),
                Enumerable.Range(0, count).Select(i => (ushort)(i < count / 2 ? 1 : 2)).ToArray(),
                Enumerable.Range(0, count).Select(i => (ushort)(2500 + i / 200 + i * 37 % 7)).ToArray()
            };
        }

        /// <summary>A trace as sent: with encoding 1, (count, value) pairs of 16-bit words.</summary>
        private ushort[] ProfileTraceSent(int trace)
        {
            if (ProfileEncoding == 0)
                return ProfileSamples[trace];

            var words = new List<ushort>();
            foreach (var sample in ProfileSamples[trace])
            {
                if (words.Count > 0 && words[words.Count - 1] == sample && words[words.Count - 2] < ushort.MaxValue)
                    words[words.Count - 2]++;
                else
                    words.AddRange(new ushort[] { 1, sample });
            }
            return words.ToArray();
        }

        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.GET_PROFILE_TRACE_INFO)]
        private ushort ProfileTraceInfo(byte[] data, out byte[] reply)
        {
            var info = new GET_PROFILE_TRACE_INFO
            {
                Cycle = ProfileCycle,
                Time = ProfileTime,
                // The cycle's start and end markers: sample positions inside the stored profile.
                StartCycle = (uint)ProfileSamples[0].Length / 10,
                EndCycle = (uint)ProfileSamples[0].Length * 9 / 10,
                SampleInterval = ProfileSampleInterval,
                Encoding = ProfileEncoding,
                UnencodedSize = (uint)ProfileSamples[0].Length,
                EncodedSize = Enumerable.Range(0, 6).Select(t => (uint)ProfileTraceSent(t).Length).ToArray()
            };
            reply = ToBytes(info);
            return 0;
        }

        /// <summary>Reply data: the words asked for (fewer at the end of the trace), then the
        /// trace's encoded size (4 bytes) and its number (2 bytes).</summary>
        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.GET_PROFILE_TRACE)]
        private ushort ProfileTrace(byte[] data, out byte[] reply)
        {
            var request = FromBytes<GET_PROFILE_TRACE>(data);
            if (request.Trace >= ProfileSamples.Length)
            {
                reply = new byte[0];
                return (ushort)PumpInformationViewModel.ReturnCodes.ST_RET_BAD_SIZE;
            }

            var sent = ProfileTraceSent(request.Trace);
            var words = sent.Skip((int)Math.Min(request.Start, sent.Length)).Take(request.Size);
            reply = Words(words).Concat(BitConverter.GetBytes((uint)sent.Length))
                .Concat(BitConverter.GetBytes(request.Trace)).ToArray();
            return 0;
        }
    }
}
