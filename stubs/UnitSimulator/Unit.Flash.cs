// Stand-in unit: FLASH_SEGMENT and FLASH_DATA_SERIALIZED.
using System;
using System.Collections.Generic;
using GALRAVIO.ViewModels;

namespace UnitSimulator
{
    public partial class Unit
    {
        /// <summary>What VERSION answers while the unit burns flash.</summary>
        public const ushort FlashBurning = 1015;
        /// <summary>Segments may start from here up to (not including) FlashEnd.</summary>
        public const uint FlashStart = 0x00010000, FlashEnd = 0x00090000;

        /// <summary>The bytes received for each segment, by start address.</summary>
        public readonly Dictionary<uint, List<byte>> FlashSegments = new Dictionary<uint, List<byte>>();
        /// <summary>How long the unit burns after the last data it received.</summary>
        public TimeSpan BurnTime = TimeSpan.FromMilliseconds(300);

        private List<byte> mSegment;
        private DateTime mBurnUntil;

        /// <summary>Data: the segment's start address (4 bytes); refused as busy while burning.</summary>
        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.FLASH_SEGMENT)]
        private ushort FlashSegment(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (DateTime.Now < mBurnUntil)
                return FlashBurning;
            var address = BitConverter.ToUInt32(data, 0);
            if (address < FlashStart || address >= FlashEnd)
                return (ushort)PumpInformationViewModel.ReturnCodes.ST_RET_FIRMWARE_ILLEGAL_ADDRESS;

            mSegment = FlashSegments[address] = new List<byte>();
            return 0;
        }

        /// <summary>Data: a sequence number (4 bytes), then the bytes for the segment.</summary>
        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.FLASH_DATA_SERIALIZED)]
        private ushort FlashData(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            if (mSegment == null)
                return (ushort)PumpInformationViewModel.ReturnCodes.ST_RET_FIRMWARE_NO_SEGMENT;

            for (var i = 4; i < data.Length; i++)
                mSegment.Add(data[i]);
            mBurnUntil = DateTime.Now + BurnTime;
            return 0;
        }
    }
}
