/*
 * Keeps temperature-compensation samples as five parallel lists, one per field, where the same
 * index in each list describes one sample. Add splits a point across the lists, GetAt rebuilds it
 * from one index, and RemoveAt and Clear change all five lists together so their lengths stay
 * equal. The list properties return the stored lists themselves, so callers can modify them
 * directly.
 */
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
            /// One sample: temperature, temperature less the 20 degree fit offset, raw and
            /// compensated RI, and the running second it was taken at.
            /// </summary>
            public class TCCPlotPoint
            {
                public double Temp;
                public double TempAdjusted;
                public double RI_raw;
                public double RI;
                public uint Seconds;
            }

            private readonly List<double> xTemp = new List<double>();
            private readonly List<double> xTempAdjusted = new List<double>();
            private readonly List<double> yRI_raw = new List<double>();
            private readonly List<double> yRI = new List<double>();
            private readonly List<uint> timeSec = new List<uint>();

            /// <summary>
            /// The fits work on temperature offset by -20, so 25 degrees is stored adjusted as 5.
            /// </summary>
            public void Add(double temp, double riRaw, double ri, uint sec)
            {
                Add(new TCCPlotPoint { Temp = temp, TempAdjusted = temp - 20, RI_raw = riRaw, RI = ri, Seconds = sec });
            }

            /// <summary>
            /// Stores TempAdjusted exactly as given and does not recompute it, so callers of this
            /// overload must apply the -20 offset themselves.
            /// </summary>
            public void Add(TCCPlotPoint point)
            {
                xTemp.Add(point.Temp);
                xTempAdjusted.Add(point.TempAdjusted);
                yRI_raw.Add(point.RI_raw);
                yRI.Add(point.RI);
                timeSec.Add(point.Seconds);
            }

            /// <summary>
            /// Builds a new point on each call, so editing the returned object leaves the stored
            /// sample unchanged; an out-of-range index throws when xTemp is read.
            /// </summary>
            public TCCPlotPoint GetAt(int index)
            {
                return new TCCPlotPoint { Temp = xTemp[index], TempAdjusted = xTempAdjusted[index], RI_raw = yRI_raw[index], RI = yRI[index], Seconds = timeSec[index] };
            }

            /// <summary>
            /// A bad index throws at xTemp before any list has changed, so the five lists stay
            /// aligned.
            /// </summary>
            public void RemoveAt(int index)
            {
                xTemp.RemoveAt(index);
                xTempAdjusted.RemoveAt(index);
                yRI_raw.RemoveAt(index);
                yRI.RemoveAt(index);
                timeSec.RemoveAt(index);
            }

            public void Clear()
            {
                xTemp.Clear();
                xTempAdjusted.Clear();
                yRI_raw.Clear();
                yRI.Clear();
                timeSec.Clear();
            }

            /// <summary>
            /// Reads only xTemp and relies on every list having the same length.
            /// </summary>
            public int Count
            {
                get { return xTemp.Count; }
            }

            /// <summary>
            /// Changes made through this or the other list properties skip the paired updates that
            /// Add and RemoveAt make.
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
