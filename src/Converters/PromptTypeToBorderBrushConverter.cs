/*
 * Maps a prompt type number to a border brush by using it as an index into mPromptBorderBrushes.
 * For example, 2 returns the green brush and 4 returns UnsetValue, because only indices 0 to 3
 * exist.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace GALRAVIO.Converters
{
    using System.Diagnostics.CodeAnalysis;

    using GALRAVIO.ViewModels;

    /// <summary>
    /// Converts prompt enum type to a border brush color for display
    /// </summary>
    [ExcludeFromCodeCoverage]
    class PromptTypeToBorderBrushConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Static, so the same four brushes are shared by every binding. The array order must match
        /// the prompt type numbering named in the trailing comments: 0 transparent, 1 and 3 red, 2
        /// green.
        /// </summary>
        private static SolidColorBrush[] mPromptBorderBrushes = { new SolidColorBrush(Colors.Transparent),  // FUTURE_EXPANSION
														          new SolidColorBrush(Colors.Red),         // CHECK_STATE
                                                                  new SolidColorBrush(Color.FromRgb(0x10,0xB2,0x00)), // CONFIRM
                                                                  new SolidColorBrush(Colors.Red)};        // NOT_USED

        public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
        {

            int index = System.Convert.ToInt32(value);
            // Numbers at or past the array length fall through to UnsetValue, and the border then
            // uses its own default.
            if (index < mPromptBorderBrushes.Length)
            {
                return mPromptBorderBrushes[index];
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
