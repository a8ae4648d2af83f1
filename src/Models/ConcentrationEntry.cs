using System.Globalization;
using System.Windows;
using GALRAVIO.Helpers;

namespace GALRAVIO.Models
{
    /// <summary>
    /// One row of the concentration table: an RI register and the concentration it converts to.
    /// A row whose two values are both 65535 holds no entry.
    /// </summary>
    public class ConcentrationEntry : NotificationObject
    {
        private const double UnusedValue = 65535;

        private Visibility mIsUndoButtonVisible = Visibility.Collapsed;
        private Visibility mIsDeleteButtonVisible = Visibility.Collapsed;

        public ConcentrationEntry(string tableIndex, GalravioRegister ri, GalravioRegister concentration)
        {
            TableIndex = tableIndex;
            RI = ri;
            Concentration = concentration;
            UpdateRowVisibility();
        }

        public string TableIndex { get; private set; }
        public GalravioRegister RI { get; private set; }
        public GalravioRegister Concentration { get; private set; }

        /// <summary>Shown while either value differs from the one read from the unit.</summary>
        public Visibility IsUndoButtonVisible
        {
            get { return mIsUndoButtonVisible; }
            private set { mIsUndoButtonVisible = value; RaisePropertyChanged(() => IsUndoButtonVisible); }
        }

        /// <summary>Shown while the row holds an entry.</summary>
        public Visibility IsDeleteButtonVisible
        {
            get { return mIsDeleteButtonVisible; }
            private set { mIsDeleteButtonVisible = value; RaisePropertyChanged(() => IsDeleteButtonVisible); }
        }

        /// <summary>Works out again which of the row's buttons show, after either value changed.</summary>
        public void UpdateRowVisibility()
        {
            IsUndoButtonVisible = (RI.RegisterValueChanged || Concentration.RegisterValueChanged) ? Visibility.Visible : Visibility.Collapsed;
            IsDeleteButtonVisible = (HoldsValue(RI) || HoldsValue(Concentration)) ? Visibility.Visible : Visibility.Collapsed;
        }

        private static bool HoldsValue(GalravioRegister register)
        {
            double value;
            return double.TryParse(register.RegisterValue, NumberStyles.Float, Utility.CurrentCultureInfo, out value) && value != UnusedValue;
        }
    }
}
