/*
 * Builds a trace label. When the parameter is a Traces value found in TracesDict, it returns that
 * trace's name. " Low Byte" is dropped for traces that are the first member of a four-byte pair,
 * and the units are added in parentheses unless the bound text contains "*". Otherwise the bound
 * text is returned unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using GALRAVIO.ViewModels;
using System.Linq;

namespace GALRAVIO.Converters
{
    class TraceNameConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(null == parameter)
                return (string)value;

            string                    passthru = (string)value;
            // The parameter must be a boxed Traces value. Any other non-null type throws
            // InvalidCastException.
            PumpInformationViewModel.Traces param    = (PumpInformationViewModel.Traces)parameter;

            if (PumpInformationViewModel.TracesDict.Keys.Contains(param))
            {
                var ret = PumpInformationViewModel.TracesDict[param];

                // Only the first entry of each pair in TracesFourBytePairsDict is treated as the
                // label for the combined value.
                if(PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[0]).ToArray().Contains(param))
                {
                    ret = ret.Replace(" Low Byte", "").TrimEnd(' ');
                }

                if (passthru.Contains("*"))
                {
                  return ret;
                }

                // For example, a name "Speed" with units "rpm" gives "Speed (rpm)".
                // TracesUnitsDict must hold every trace that TracesDict holds, or this lookup
                // throws.
                return string.Format("{0} ({1})", ret, PumpInformationViewModel.TracesUnitsDict[param].ToString());
            }

            return passthru;
        }

        public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
