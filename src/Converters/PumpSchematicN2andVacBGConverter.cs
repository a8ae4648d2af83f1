/*
 * Colours a schematic reading against its limits. The values are, in order: reading, warning low,
 * alarm low, warning high and alarm high, all compared as absolute values. A reading outside the
 * alarm band gives translucent red, one between a warning and an alarm limit gives yellow, and
 * anything else gives green. Exactly five values are needed; any other count, or any conversion
 * failure, gives transparent.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace GALRAVIO.Converters
{
    using System.Diagnostics.CodeAnalysis;

    class PumpSchematicN2andVacBGConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush transparent  = Brushes.Transparent;
            SolidColorBrush red    = new SolidColorBrush(Color.FromArgb(180, 255, 0, 0));
            SolidColorBrush yellow = new SolidColorBrush(Color.FromArgb(180, 255, 255, 0));
            SolidColorBrush green  = new SolidColorBrush(Color.FromArgb(170, 0, 190, 0));

            try
            {
              if (0 != values.Length)
              {
                  // converted to double for comparison
                  double val = System.Math.Abs(System.Convert.ToDouble(values[0]));
                  // All five values are read before the count is checked. Fewer than five throws
                  // IndexOutOfRangeException, which the catch below turns into transparent.
                  double warnLow = System.Math.Abs(System.Convert.ToDouble(values[1]));
                  double alarmLow = System.Math.Abs(System.Convert.ToDouble(values[2]));
                  double warnHigh = System.Math.Abs(System.Convert.ToDouble(values[3]));
                  double alarmHigh = System.Math.Abs(System.Convert.ToDouble(values[4]));

                  // More than five values convert without error but still reach the transparent
                  // return.
                  if(values.Length == 5)
                  {
                    // ALARM if val outside limits; a reading at an alarm limit is a warning
                    if ((val < alarmLow) || (val > alarmHigh))
                    {
                      // With alarm low 10, warning low 20, warning high 80 and alarm high 90: 5
                      // and 95 are red, 10, 15, 85 and 90 are yellow, and 50 is green. Because of
                      // Math.Abs, a reading of -50 is treated as 50.
                      return red;
                    }
                    else if (((val < warnLow) && (val >= alarmLow)) || ((val <= alarmHigh) && (val > warnHigh)))
                    {
                      return yellow;
                    }
                    else // NORMAL
                    {
                      return green;
                    }
                  }
              }

              return transparent;
            }
            catch (Exception)
            {
              return transparent;
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
