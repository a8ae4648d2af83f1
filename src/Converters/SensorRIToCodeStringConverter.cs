using System;
using System.Globalization;
using System.Windows.Data;

namespace GALRAVIO.Converters
{
    /// <summary>
    /// Text for a sensor refractive index reading: the index to six decimals, or, when the reading
    /// is in error (see SensorRIToBooleanConverter), "Code " and the error code it carries.
    /// </summary>
    public class SensorRIToCodeStringConverter : IValueConverter
    {
        private readonly SensorRIToBooleanConverter mInError = new SensorRIToBooleanConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ri = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if ((bool)mInError.Convert(value, targetType, parameter, culture))
            {
                return "Code " + ri.ToString("0", CultureInfo.InvariantCulture);
            }
            return ri.ToString("0.000000", culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
