/*
 * Shows an indicator as Visible when the bound integer count is positive and Collapsed otherwise.
 * This applies only when the parameter is "Fail", "Warn" or "Passed"; any other or missing
 * parameter, or a null value, collapses it. All three named cases use the same test, so the
 * parameter only decides whether the indicator can appear at all.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace GALRAVIO.Converters
{
    class ConfIndicatorConverter : System.Windows.Data.IValueConverter
    {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
        if (null == parameter)
          return Visibility.Collapsed;

        if (null == value)
          return Visibility.Collapsed;

        string stat = parameter as string;

        // The value is unboxed directly, so it must be a boxed int. Other numeric types throw
        // InvalidCastException.
        int intValue = (int) value;

        switch ( stat )
        {
          case "Fail":

            if ( 0 < intValue )
               return Visibility.Visible;
            else
               return Visibility.Collapsed; 

          case "Warn":

            if ( 0 < intValue )
               return Visibility.Visible; 
            else
               return Visibility.Collapsed; 

          case "Passed":

            if ( 0 < intValue )
               return Visibility.Visible;
            else
               return Visibility.Collapsed;

          default:

            return Visibility.Collapsed;
        }
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
        throw new NotSupportedException();
      }
    }
}
