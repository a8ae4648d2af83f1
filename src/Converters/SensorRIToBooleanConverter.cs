using System;
using System.Globalization;
using System.Windows.Data;

namespace GALRAVIO.Converters
{
    /// <summary>
    /// True when a sensor refractive index reading is in error: not a number, or outside the
    /// sensor's range, above 1 and below 1.8 nD. In error the reading carries the sensor's error
    /// code in place of an index.
    /// </summary>
    public class SensorRIToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ri = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return double.IsNaN(ri) || ri <= 1 || ri >= 1.8;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
