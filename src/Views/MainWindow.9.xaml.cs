using System.Collections.Generic;
using System.Windows;

namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private delegate void ActionToRunWhenUserStopstyping();
        private partial class TCCPlotPoints
        {
            /// <summary>
            /// Empties all five series together so the next run starts with none; a series left
            /// uncleared would misalign its indices against the others.
            /// </summary>
            public void Clear()
            {
                xTemp.Clear();
                xTempAdjusted.Clear();
                yRI_raw.Clear();
                yRI.Clear();
                timeSec.Clear();
            }

            /// <summary>
            /// The count comes only from the Temperature list, which holds only while all five
            /// series grow together, one entry per point.
            /// </summary>
            public int Count
            {
                get { return xTemp.Count; }
            }

            /// <summary>
            /// Returns the live list, not a copy.
            /// </summary>
            public List<double> RI_raw
            {
                get { return yRI_raw; }
            }
            public List<double> RI
            {
                get { return yRI; }
            }
            public List<double> Temperature
            {
                get { return xTemp; }
            }

            public List<double> TemperatureAdjusted
            {
                get { return xTempAdjusted; }
            }
            public List<uint> Seconds
            {
                get { return timeSec; }
            }
        }
    }
}
