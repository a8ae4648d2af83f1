/*
 * Returns a severity icon for a log record by using the severity number as an index into mImages.
 * 0 gets an empty bitmap, 1 to 4 get the info, warning, error and critical images, and larger
 * numbers return UnsetValue.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;

namespace GALRAVIO.Converters
{
    public class RecordTypeToImage : System.Windows.Data.IValueConverter
    {
        private const int ALARM_LEVEL_NONE     = 0;
        private const int ALARM_LEVEL_INFO     = 1;
        private const int ALARM_LEVEL_WARNING  = 2;
        private const int ALARM_LEVEL_ERROR    = 3;
        private const int ALARM_LEVEL_CRITICAL = 4;

        /// <summary>
        /// Static, so each image is loaded once and shared by every row. The array position must
        /// equal the matching ALARM_LEVEL_* value, because Convert indexes by the raw number.
        /// </summary>
        private static BitmapImage[] mImages = {new BitmapImage(),
                                                new BitmapImage(new Uri("pack://application:,,,/Images/Info.png")),
                                                new BitmapImage(new Uri("pack://application:,,,/Images/Warning.png")), 
                                                new BitmapImage(new Uri("pack://application:,,,/Images/Error.png")), 
                                                new BitmapImage(new Uri("pack://application:,,,/Images/CriticalError.png"))};

        public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
        {
            int severity = System.Convert.ToInt32(value);

            if (severity < mImages.Length)
            {
                // For example, severity 3 returns the Error.png bitmap.
                return mImages[severity];
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
