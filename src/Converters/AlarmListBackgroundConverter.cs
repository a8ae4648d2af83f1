namespace GALRAVIO.Converters
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Globalization;
    using System.Windows.Media;

    using GALRAVIO.ViewModels;

    /// <summary>
    /// Converts alarm number multi-binding to determine if the alarm is active
    /// If the alarm is active convert to a light steel blue colour brush to indicate this
    /// </summary>
    public class AlarmListBackgroundConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert <paramref name="values">ViewedAlarmNumber and AlarmNumber</paramref> multi-binding
        /// to colur for that item in the ListView.  Currently converts to LightSteelBlue if the alarm is active and White otherwise
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, 
                              CultureInfo culture)
        {
            // White is the default, also returned when any cast or number conversion fails.
            SolidColorBrush brush = Brushes.White;

            try
            {
                if (values.Length > 1)
                {
                    int viewedNumber     = System.Convert.ToInt32(values[0]);
                    int alarmNumber      = System.Convert.ToInt32(values[1]);

                    // The active test is done by Helpers.Utility.AlarmActive, which compares the
                    // viewed number with this row's number.
                    if (Helpers.Utility.AlarmActive(viewedNumber, alarmNumber) )
                        brush = Brushes.LightSteelBlue;
                    else
                        brush = Brushes.White;
                }

                // values[2] turns on the sequence-gap check and values[3] supplies the row
                // container; a missing value throws IndexOutOfRange, which is not caught.
                if ( true == (bool)values[2] )
                {
                    int jumpLocIndex     = 0;
                    ListViewItem item    = (ListViewItem)values[3];

                    if ( null != item )
                    {
                        ListView view = ItemsControl.ItemsControlFromItemContainer(item)   as ListView;
    
                        if ( null != view )
                        {
                            // Index of this row in its ListView; it stays 0 if no ListView is
                            // found, which skips the check.
                            jumpLocIndex = view.ItemContainerGenerator.IndexFromContainer(item);
                        }

                        // The first and last rows are skipped because the check needs a neighbour
                        // on each side.
                        if ( (0 < jumpLocIndex) && (jumpLocIndex < (view.Items.Count-1)) )
                        {
                            // check for sequence jumps in an entry while in advanced mode
                            var prevEntry = (PumpInformationViewModel.LOG_ENTRY)view.Items[jumpLocIndex - 1];
                            var thisEntry = (PumpInformationViewModel.LOG_ENTRY)view.Items[jumpLocIndex];
                            var nextEntry = (PumpInformationViewModel.LOG_ENTRY)view.Items[jumpLocIndex + 1];

                            // Type 3 records are left out because their numbers are not part of
                            // the alarm sequence.
                            if (    (thisEntry.EntryHeader.RecordType != 3)
                                 && (prevEntry.EntryHeader.RecordType != 3)
                                 && (nextEntry.EntryHeader.RecordType != 3) )
                            { 
                                // The list runs in descending alarm number, so each neighbour must
                                // differ by exactly 1; for example 12, 10, 9 marks the middle row.
                                if (    ((prevEntry.EntryData.AlarmNumber - thisEntry.EntryData.AlarmNumber - 1) != 0)
                                     || ((thisEntry.EntryData.AlarmNumber - nextEntry.EntryData.AlarmNumber - 1) != 0) )
                                {
                                    // A sequence gap overrides the active-alarm colour.
                                    brush = Brushes.LimeGreen; 
                                }
                            }
                        }
                    }
                }

                return brush;
            }
            catch (System.InvalidCastException)
            {
                return Brushes.White;
            }
            catch(System.OverflowException)
            {
                return Brushes.White;
            }
        }

        /// <summary>
        /// Convert back is not implemented since this converter is only used for display purposes
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, 
                                    CultureInfo culture)
        {
            return null;
        }
    }
}
