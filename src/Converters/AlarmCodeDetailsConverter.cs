using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Converters
{
  /// <summary>
  /// Maps a logged alarm code to its entry in the master description list.
  /// </summary>
  class AlarmCodeDetailsConverter : System.Windows.Data.IValueConverter
  {
    /// <summary>
    /// Looks up an alarm code to determine if it's in the master list or not.  If it is returns the alarms associated with the code otherwise returns an empty string.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameters"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
    {
        // Any value System.Convert accepts is cast to the Alarms enum; an undefined number simply
        // misses the dictionary.
        int alarmLogValue = System.Convert.ToInt32(value);
        if (PumpInformationViewModel.AlarmsDescriptionDict.ContainsKey((PumpInformationViewModel.Alarms)alarmLogValue))
        {
            return PumpInformationViewModel.AlarmsDescriptionDict[(PumpInformationViewModel.Alarms)alarmLogValue];
        }
        // Codes not in the list give an empty string rather than UnsetValue.
        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
    {
      return DependencyProperty.UnsetValue;
    }
  }
}
