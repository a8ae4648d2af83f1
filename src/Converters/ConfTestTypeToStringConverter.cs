/*
 * Turns a threshold type number into a comparison sign for display: 1 gives "<", 2 gives ">", and
 * any other number leaves the binding unset. Null, empty and "--" inputs are caught before the
 * numeric conversion, so that placeholder text never reaches Convert.ToUInt16.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;


namespace GALRAVIO.Converters
{
    using System.Diagnostics.CodeAnalysis;

    using GALRAVIO.ViewModels;

    /// <summary>
    /// Converts System Confirm test type byte into a string for display purposes
    /// </summary>
    [ExcludeFromCodeCoverage]
    class ConfTestTypeToStringConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            if(value as string == string.Empty)
            {
                return DependencyProperty.UnsetValue;
            }
            if(value as string == "--")
            {
                return DependencyProperty.UnsetValue;
            }
            
            // Numeric strings such as "2" are parsed here as well. Negative or non-numeric text
            // throws instead of reaching the default case.
            ushort threshType = System.Convert.ToUInt16(value);
            switch(threshType)
            {
                case 1:
                    return "<";
                case 2:
                    return ">";
                default:
                    return DependencyProperty.UnsetValue;
                    
            }
        }

        /// <summary>
        /// One-way converter; edits are not pushed back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
