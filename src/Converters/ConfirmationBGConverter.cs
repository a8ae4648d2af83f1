/*
 * Picks a translucent background brush from the first bound value, read as a status code. 0 gives
 * green, 2 gives yellow, 3 and 4 give red, and any other number, including 1, keeps the faint
 * near-white default. All four brushes are created anew on every call.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace GALRAVIO.Converters
{
    using System.Windows.Media.Effects;

    class ConfirmationBGConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush  = new SolidColorBrush(Color.FromArgb(65, 247, 247, 247));
            SolidColorBrush red    = new SolidColorBrush(Color.FromArgb(180, 255, 0, 0));
            SolidColorBrush yellow = new SolidColorBrush(Color.FromArgb(180, 255, 255, 0));
            SolidColorBrush green  = new SolidColorBrush(Color.FromArgb(170, 0, 190, 0));

            // "--" and empty strings keep the default brush without conversion. For values that
            // are not strings, the as-string comparisons are simply true, so they go straight to
            // ToInt16.
            if ((0 != values.Length) && ("--" != (values[0] as string)) && (string.Empty != (values[0] as string)))
            {
                // Converted as a 16-bit number, so a numeric string such as "3" also works.
                int status = System.Convert.ToInt16(values[0]);

                switch (status)
                {
                    case 2:
                        brush = yellow;
                        break;

                    case 3:
                        brush = red;
                        break;

                    case 4:
                        brush = red;
                        break;

                    case 0:
                        brush = green;
                        break;
                }
            }
            
            return brush;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
