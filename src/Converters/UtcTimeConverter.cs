using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace GALRAVIO.Converters
{
    public class UtcTimeConverter : System.Windows.Data.IValueConverter
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Converts seconds elpased since Unix time epoch to a Date/Time
        /// </summary>
        /// <param name="unixSeconds"></param>
        /// <returns></returns>
        public static DateTime GetTimeFromEpoch(uint unixSeconds)
        {
            // For example, 86400 gives 2 January 1970 00:00 UTC.
            return UnixEpoch.AddSeconds(unixSeconds);
        }

        /// <summary>
        /// Converts a Date/Time to Unix seconds elapsed since epoch
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static uint GetUnixTime(DateTime date)
        {
            // Dates before 1970 or after 2106 throw OverflowException; fractional seconds are
            // rounded.
            return System.Convert.ToUInt32((date.ToUniversalTime() - UnixEpoch).TotalSeconds);
        }

        /// <summary>
        /// returns a string for formatting as Date/Time given a Unix seconds elapsed since epoch
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameters"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
        {
            if(null == value)
                return "";
            
            uint unixTime;

            // 0 and unparsable values show as blank rather than as the epoch.
            if (uint.TryParse(value.ToString(), out unixTime) && unixTime > 0)
            {
                DateTime time = GetTimeFromEpoch(unixTime);

                if (parameters != null && parameters as string == "short")
                {
                    // Formats with the application's culture, not the culture passed in by the
                    // binding.
                    return time.ToLocalTime().ToString("ddd, MMM dd, yyyy hh:mm:ss tt", Helpers.Utility.CurrentCultureInfo);
                }
                else
                {
                    return time.ToLocalTime().ToString("F", Helpers.Utility.CurrentCultureInfo);
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
