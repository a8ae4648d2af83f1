/*
 * Routes a sensor value to one of two helper converters according to the parameter string.
 * "ri_val" and "code_val" return whatever SensorRIToCodeStringConverter produces. "ri_vis" and
 * "code_vis" use SensorRIToBooleanConverter's result to show one element and collapse the other,
 * so bound pairs always toggle in opposite directions.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Converters
{
    public class SensorRIToCodeStringVisibilityConverter : IValueConverter
    {
        public SensorRIToCodeStringConverter codestrinconv = new SensorRIToCodeStringConverter();
        public SensorRIToBooleanConverter ritobooleanconv = new SensorRIToBooleanConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string param = parameter as string;
            if (param == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (param == "ri_val" || param == "code_val")
            {
                return codestrinconv.Convert(value, targetType, parameter, culture);
            }
            else if(param == "ri_vis")
            {
                // The inner converter's result is cast to bool. A true result collapses the
                // "ri_vis" element, while the "code_vis" branch below makes its element visible.
                return (bool)ritobooleanconv.Convert(value, targetType, parameter, culture) ? Visibility.Collapsed : Visibility.Visible;
            }
            else if (param == "code_vis")
            {
                return (bool)ritobooleanconv.Convert(value, targetType, parameter, culture) ? Visibility.Visible : Visibility.Collapsed;
            }

            // Any other parameter string leaves the binding unset.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
