// Stand-in unit: VERSION.
using System;
using GALRAVIO.ViewModels;

namespace UnitSimulator
{
    public partial class Unit
    {
        public VERSION_INFO FirmwareVersion = new VERSION_INFO
        {
            Major = 2, Minor = 1, Build = 7,
            ModuleType = (ushort)PumpInformationViewModel.Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_1
        };

        /// <summary>Answers 1015 while the unit burns flash (see Unit.Flash.cs).</summary>
        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.VERSION)]
        private ushort Version(byte[] data, out byte[] reply)
        {
            if (DateTime.Now < mBurnUntil)
            {
                reply = new byte[0];
                return FlashBurning;
            }
            reply = ToBytes(FirmwareVersion);
            return 0;
        }
    }
}
