// Stand-in unit: VERSION.
using System;
using GALRAVIO.ViewModels;

namespace UnitSimulator
{
    public partial class Unit
    {
        /// <summary>Answers 1015 while the unit burns flash (see Unit.Flash.cs).</summary>
        [Handles(PumpInformationViewModel.GalravioSerialCommandCode.VERSION)]
        private ushort Version(byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            return DateTime.Now < mBurnUntil ? FlashBurning : (ushort)0;
        }
    }
}
