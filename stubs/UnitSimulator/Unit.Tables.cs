// Stand-in unit: the concentration table (CONCN_TABLE, WRITE_CONCN_TABLE), the RI temperature
// compensation coefficients (RITEMPCOMP, WRITE_RITEMPCOMP) and the three self tests (TEST_*,
// WRITE_TEST_*). Registers travel one after the other, little-endian; a bounds, range or duplicate
// error answers with the offending field's index (2 bytes).
using System;
using System.Linq;
using GALRAVIO.ViewModels;
using Cmd = GALRAVIO.ViewModels.PumpInformationViewModel.GalravioSerialCommandCode;
using Rc = GALRAVIO.ViewModels.PumpInformationViewModel.ReturnCodes;

namespace UnitSimulator
{
    public partial class Unit
    {
        public const float Unused = 65535;

        /// <summary>RI and concentration of each of the 10 entries, in that order.</summary>
        public readonly float[] ConcnTable = new[] { 1.333f, 0f, 1.35f, 10f }.Concat(Enumerable.Repeat(Unused, 16)).ToArray();

        /// <summary>1st order C1, 2nd order C1, 2nd order C2.</summary>
        public readonly float[] TempCompCoeffs = new float[3];
        public ushort TempCompRezero;

        /// <summary>The RI and fluid temperature the sensor reads.</summary>
        public float SensorRI = 1.33299f, FluidTemp = 25.2f;

        private byte[] mSensorRezero = Pack(1.332987f, 0f, 0f);
        private byte[] mAnalogOutputs = Pack(30000u, (ushort)0, (ushort)0, (ushort)0);
        private byte[] mTemperatureRezero = Pack(20f, 20000u, 0f, 0f, 0f, 0f, 0f);

        private static byte[] Pack(params object[] values)
        {
            return values.SelectMany(v => v is float ? BitConverter.GetBytes((float)v)
                : v is uint ? BitConverter.GetBytes((uint)v) : BitConverter.GetBytes((ushort)v)).ToArray();
        }

        private static ushort FieldError(Rc code, int index, out byte[] reply)
        {
            reply = BitConverter.GetBytes((ushort)index);
            return (ushort)code;
        }

        [Handles(Cmd.CONCN_TABLE)]
        private ushort ReadConcnTable(byte[] data, out byte[] reply)
        {
            reply = ConcnTable.SelectMany(BitConverter.GetBytes).ToArray();
            return 0;
        }

        [Handles(Cmd.WRITE_CONCN_TABLE)]
        private ushort WriteConcnTable(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (data.Length != ConcnTable.Length * 4)
                return (ushort)Rc.ST_RET_BAD_SIZE;
            var table = Enumerable.Range(0, ConcnTable.Length).Select(i => BitConverter.ToSingle(data, i * 4)).ToArray();

            for (int k = 0; k < table.Length; k++)
            {
                var v = table[k];
                var other = table[k ^ 1];
                if (v == Unused)
                {
                    if (other != Unused) return FieldError(Rc.ST_RET_INVALID_ENTRY_IN_TABLE, k, out reply);
                    continue;
                }
                if (k % 2 == 0 && v < 1.28f) return FieldError(Rc.ST_RET_LOWER_RI_BOUND_EXCEEDED, k, out reply);
                if (k % 2 == 0 && v > 1.44f) return FieldError(Rc.ST_RET_UPPER_RI_BOUND_EXCEEDED, k, out reply);
                if (k % 2 == 1 && v < -10000) return FieldError(Rc.ST_RET_LOWER_CONCN_BOUND_EXCEEDED, k, out reply);
                if (k % 2 == 1 && v > 10000) return FieldError(Rc.ST_RET_UPPER_CONCN_BOUND_EXCEEDED, k, out reply);
                for (int j = k % 2; j < k; j += 2)
                    if (table[j] == v) return FieldError(Rc.ST_RET_DUPLICATE_ENTRY_IN_TABLE, k, out reply);
            }
            if (table.Count(v => v != Unused) < 4)
                return (ushort)Rc.ST_RET_SINGLE_VALID_ENTRY;

            table.CopyTo(ConcnTable, 0);
            return 0;
        }

        [Handles(Cmd.RITEMPCOMP)]
        private ushort ReadTempComp(byte[] data, out byte[] reply)
        {
            reply = Pack(TempCompCoeffs[0], TempCompCoeffs[1], TempCompCoeffs[2], TempCompRezero);
            return 0;
        }

        [Handles(Cmd.WRITE_RITEMPCOMP)]
        private ushort WriteTempComp(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (data.Length != 14)
                return (ushort)Rc.ST_RET_BAD_SIZE;
            for (int i = 0; i < 3; i++)
            {
                var c = BitConverter.ToSingle(data, i * 4);
                if (c < -1) return FieldError(Rc.ST_RET_BOUNDS_LOW, i, out reply);
                if (c > 1) return FieldError(Rc.ST_RET_BOUNDS_HIGH, i, out reply);
            }
            if (BitConverter.ToUInt16(data, 12) > 1)
                return FieldError(Rc.ST_RET_BOUNDS_HIGH, 3, out reply);

            for (int i = 0; i < 3; i++)
                TempCompCoeffs[i] = BitConverter.ToSingle(data, i * 4);
            TempCompRezero = BitConverter.ToUInt16(data, 12);
            return 0;
        }

        [Handles(Cmd.TEST_SENSOR_REZERO)]
        private ushort ReadSensorRezero(byte[] data, out byte[] reply) { reply = mSensorRezero; return 0; }

        [Handles(Cmd.TEST_ANALOG_OUTPUTS)]
        private ushort ReadAnalogOutputs(byte[] data, out byte[] reply) { reply = mAnalogOutputs; return 0; }

        [Handles(Cmd.TEST_TEMPERATURE_REZERO)]
        private ushort ReadTemperatureRezero(byte[] data, out byte[] reply) { reply = mTemperatureRezero; return 0; }

        /// <summary>Target_RI (index 0) 1.32 to 1.4; the rezero brings the RI to the target.</summary>
        [Handles(Cmd.WRITE_TEST_SENSOR_REZERO)]
        private ushort RunSensorRezero(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (data.Length != 12) return (ushort)Rc.ST_RET_BAD_SIZE;
            var target = BitConverter.ToSingle(data, 0);
            if (target < 1.32f) return FieldError(Rc.ST_RET_BOUNDS_LOW, 0, out reply);
            if (target > 1.4f) return FieldError(Rc.ST_RET_BOUNDS_HIGH, 0, out reply);

            mSensorRezero = Pack(target, SensorRI, target);
            SensorRI = target;
            return 0;
        }

        /// <summary>Duration_ms (index 0) 1000 to 3600000, the three outputs (1 to 3) 0 to 2.</summary>
        [Handles(Cmd.WRITE_TEST_ANALOG_OUTPUTS)]
        private ushort RunAnalogOutputs(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (data.Length != 10) return (ushort)Rc.ST_RET_BAD_SIZE;
            var duration = BitConverter.ToUInt32(data, 0);
            if (duration < 1000) return FieldError(Rc.ST_RET_BOUNDS_LOW, 0, out reply);
            if (duration > 3600000) return FieldError(Rc.ST_RET_BOUNDS_HIGH, 0, out reply);
            for (int i = 1; i <= 3; i++)
                if (BitConverter.ToUInt16(data, 2 + 2 * i) > 2) return FieldError(Rc.ST_RET_BOUNDS_HIGH, i, out reply);

            mAnalogOutputs = data;
            return 0;
        }

        /// <summary>Target_Temp (index 0) 20 to 40, Averaging_ms (1) 1000 to 60000.</summary>
        [Handles(Cmd.WRITE_TEST_TEMPERATURE_REZERO)]
        private ushort RunTemperatureRezero(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (data.Length != 28) return (ushort)Rc.ST_RET_BAD_SIZE;
            var target = BitConverter.ToSingle(data, 0);
            var averaging = BitConverter.ToUInt32(data, 4);
            if (target < 20) return FieldError(Rc.ST_RET_BOUNDS_LOW, 0, out reply);
            if (target > 40) return FieldError(Rc.ST_RET_BOUNDS_HIGH, 0, out reply);
            if (averaging < 1000) return FieldError(Rc.ST_RET_BOUNDS_LOW, 1, out reply);
            if (averaging > 60000) return FieldError(Rc.ST_RET_BOUNDS_HIGH, 1, out reply);

            mTemperatureRezero = Pack(target, averaging, FluidTemp - target, FluidTemp, 0f, target, 0.01f);
            FluidTemp = target;
            return 0;
        }
    }
}
