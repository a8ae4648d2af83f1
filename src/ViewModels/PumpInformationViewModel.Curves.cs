using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using GALRAVIO.Helpers;
using GALRAVIO.Models;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Curves and TIR A/B: read from the unit (GET_CURVES), the curves page's commands and check
    /// boxes, and the curves CSV recording.
    /// </summary>
    public partial class PumpInformationViewModel
    {
        private bool mCurvesShowHideA, mCurvesShowHideB, mCurvesShownA = true, mCurvesShownB = true, mCurvesShowCursor;
        private bool mCurvesDarkRead = true, mCurvesLightRead = true, mCurvesDelta = true, mCurvesAirRead = true, mCurvesTIR = true, mCurvesTIR_FirstDir = true;
        private bool mRecordingCurvesToCSV, mShowCurvesRecordTime;
        private double mRecordingCurvesTime;
        private string mCurvesRecordingFilename = "";

        /// <summary>True once curves (or TIR) of the side are on the charts (MainWindow sets it).</summary>
        public bool CurvesShowHideA { get { return mCurvesShowHideA; } set { mCurvesShowHideA = value; RaisePropertyChanged(() => CurvesShowHideA); } }
        public bool CurvesShowHideB { get { return mCurvesShowHideB; } set { mCurvesShowHideB = value; RaisePropertyChanged(() => CurvesShowHideB); } }
        /// <summary>False while the side's curves are hidden.</summary>
        public bool CurvesShownA { get { return mCurvesShownA; } set { mCurvesShownA = value; RaisePropertyChanged(() => CurvesShownA); } }
        public bool CurvesShownB { get { return mCurvesShownB; } set { mCurvesShownB = value; RaisePropertyChanged(() => CurvesShownB); } }
        public bool CurvesShowCursor { get { return mCurvesShowCursor; } set { mCurvesShowCursor = value; RaisePropertyChanged(() => CurvesShowCursor); Mediator.NotifyColleagues("CurvesShowHideCursor", null); } }

        // The curve check boxes: the charts show the curves checked.
        public bool CurvesDarkRead { get { return mCurvesDarkRead; } set { mCurvesDarkRead = value; RaisePropertyChanged(() => CurvesDarkRead); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool CurvesLightRead { get { return mCurvesLightRead; } set { mCurvesLightRead = value; RaisePropertyChanged(() => CurvesLightRead); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool CurvesDelta { get { return mCurvesDelta; } set { mCurvesDelta = value; RaisePropertyChanged(() => CurvesDelta); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool CurvesAirRead { get { return mCurvesAirRead; } set { mCurvesAirRead = value; RaisePropertyChanged(() => CurvesAirRead); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool CurvesTIR { get { return mCurvesTIR; } set { mCurvesTIR = value; RaisePropertyChanged(() => CurvesTIR); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool CurvesTIR_FirstDir { get { return mCurvesTIR_FirstDir; } set { mCurvesTIR_FirstDir = value; RaisePropertyChanged(() => CurvesTIR_FirstDir); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }

        /// <summary>Lines before the pixel rows of a curves or TIR file: MainWindow writes one of column titles.</summary>
        public int HeaderLines { get; } = 1;

        // The curves page's commands; each takes "A" or "B".
        public ICommand CurvesLoadNewCommand => PageCommand(p => LoadCurvesNew("CurvesLoadNew" + p), p => PumpConnectInfo.Connected);
        public ICommand CurvesLoadFileCommand => PageCommand(p => SendPath("CurvesLoadFile" + p, PickOpenFile()), null);
        public ICommand CurvesSaveFileCommand => PageCommand(p => SendPath("CurvesSaveFile" + p, PickSaveFile("curves" + p + ".csv")), CurvesHaveData);
        public ICommand CurvesShowCommand => PageCommand(p => ShowCurves(p, true), CurvesHaveData);
        public ICommand CurvesHideCommand => PageCommand(p => ShowCurves(p, false), CurvesHaveData);
        public ICommand CurvesRemoveCommand => PageCommand(CurvesRemove, CurvesHaveData);
        public ICommand TIRLoadNewCommand => PageCommand(p => LoadCurvesNew("TIRLoadNew" + p), p => PumpConnectInfo.Connected);
        public ICommand TIRLoadFileCommand => PageCommand(p => SendPath("TIRLoadFile" + p, PickOpenFile()), null);
        public ICommand TIRSaveFileCommand => PageCommand(p => SendPath("TIRSaveFile" + p, PickSaveFile("tir" + p + ".csv")), null);
        public ICommand TIRRemoveCommand => PageCommand(p => Mediator.NotifyColleagues("TIRRemove" + p, null), null);

        private bool CurvesHaveData(object side)
        {
            return IsB(side) ? CurvesShowHideB : CurvesShowHideA;
        }

        private void ShowCurves(object side, bool shown)
        {
            Mediator.NotifyColleagues((shown ? "CurvesShow" : "CurvesHide") + side, null);
            if (IsB(side)) CurvesShownB = shown;
            else CurvesShownA = shown;
        }

        private void CurvesRemove(object side)
        {
            Mediator.NotifyColleagues("CurvesRemove" + side, null);
            if (IsB(side)) CurvesShowHideB = false;
            else CurvesShowHideA = false;
        }

        /// <summary>Reads the unit's curves and hands them to MainWindow's handler of the message.</summary>
        private void LoadCurvesNew(string message)
        {
            new Thread(() =>
            {
                var curves = ReadCurves();
                if (curves != null)
                    OnUiThread(() => Mediator.NotifyColleagues(message, curves));
            }) { IsBackground = true }.Start();
        }

        /// <summary>The unit's curves as CurvesReply.ToDataSet gives them; null, once the reason is shown, when they can't be read.</summary>
        private DataSet ReadCurves()
        {
            UInt16 returnCode;
            var data = SendCommand(GalravioSerialCommandCode.GET_CURVES, null, out returnCode);
            if (data != null && returnCode == (UInt16)ReturnCodes.SUCCESS)
                return CurvesReply.ToDataSet(data);
            ShowMessage("Unable to read the curves: " + ReturnCodeText(returnCode));
            return null;
        }

        #region curves recording

        public bool RecordingCurvesToCSV
        {
            get { return mRecordingCurvesToCSV; }
            set { mRecordingCurvesToCSV = value; RaisePropertyChanged(() => RecordingCurvesToCSV); }
        }

        public bool ShowCurvesRecordTime
        {
            get { return mShowCurvesRecordTime; }
            set { mShowCurvesRecordTime = value; RaisePropertyChanged(() => ShowCurvesRecordTime); }
        }

        /// <summary>Seconds since the curves recording started (advanced by the chart per sample).</summary>
        public double RecordingCurvesTime
        {
            get { return mRecordingCurvesTime; }
            set { mRecordingCurvesTime = value; RaisePropertyChanged(() => RecordingCurvesTime); }
        }

        /// <summary>Seconds between two recorded sets of curves.</summary>
        public float RecordCurvesPeriod { get; set; } = 1.0f;

        /// <summary>Seconds between two live samples: the chart records every period / intervals samples.</summary>
        public float RecordCurvesPeriodIntervals
        {
            get { return SystemStatus.RT_GraphSampleRate_ms > 0 ? SystemStatus.RT_GraphSampleRate_ms / 1000.0f : RecordCurvesPeriod; }
        }

        /// <summary>Seconds to record for, unless RecordCurvesIndefinitely.</summary>
        public double RecordCurvesDuration { get; set; } = 60;

        public bool RecordCurvesIndefinitely { get; set; }

        public ICommand StartCurvesRecordingCommand => PageCommand(p => StartCurvesRecording(), p => PumpConnectInfo.Connected && !RecordingCurvesToCSV);
        public ICommand StopCurvesRecordingCommand => PageCommand(p =>
        {
            RecordingCurvesToCSV = false;
            ShowCurvesRecordTime = false;
        }, p => RecordingCurvesToCSV);

        /// <summary>
        /// Picks the CSV file, writes its header and lets the chart record the curves per period.
        /// </summary>
        private void StartCurvesRecording()
        {
            var path = PickSaveFile("curves.csv");
            if (path == null)
                return;
            try
            {
                File.WriteAllText(path, GenerateFileHeader(new HeaderInfo(), "CURVES")
                    + string.Join(Utility.Separator, new[] { "Time (s)", "Pixel Position" }.Concat(CurvesReply.Names)) + "\r\n");
            }
            catch (Exception)
            {
                ShowFileSaveError(path);
                return;
            }
            mCurvesRecordingFilename = path;
            RecordingCurvesTime = 0;
            ShowCurvesRecordTime = true;
            RecordingCurvesToCSV = true;
        }

        /// <summary>
        /// Reads the unit's curves and appends them to the recording, a line per pixel headed by the
        /// recording time; a failed read or write ends the recording.
        /// </summary>
        public void CurvesReadWriteData(double time)
        {
            var path = mCurvesRecordingFilename;
            new Thread(() =>
            {
                var curves = ReadCurves();
                try
                {
                    if (curves != null)
                    {
                        File.AppendAllLines(path, Enumerable.Range(0, CurvesReply.Pixels).Select(pixel => string.Join(Utility.Separator,
                            new object[] { time.ToString("F1", Utility.CurrentCultureInfo), pixel + 1 }
                                .Concat(CurvesReply.Names.Select(c => curves.Tables[c].Rows[pixel][1])))));
                        return;
                    }
                }
                catch (Exception)
                {
                    ShowFileSaveError(path);
                }
                OnUiThread(() =>
                {
                    RecordingCurvesToCSV = false;
                    ShowCurvesRecordTime = false;
                    CommandManager.InvalidateRequerySuggested();
                });
            }) { IsBackground = true }.Start();
        }

        #endregion
    }

    /// <summary>
    /// The GET_CURVES reply data: Pixels floats per curve, pixel 1 first, curve after curve in
    /// Names order.
    /// </summary>
    internal static class CurvesReply
    {
        /// <summary>The curves, in the reply's order; MainWindow binds each table by this name.</summary>
        internal static readonly string[] Names = { "DarkRead", "LightRead", "Delta", "AirSensorRead", "TIR", "TIR_FirstD" };

        internal const int Pixels = 128;

        /// <summary>
        /// The tables MainWindow binds: one per curve, named as it, with "Pixel Position" (1 to
        /// Pixels) and a column named as the curve.
        /// </summary>
        internal static DataSet ToDataSet(byte[] data)
        {
            var set = new DataSet();
            for (var c = 0; c < Names.Length; c++)
            {
                var table = set.Tables.Add(Names[c]);
                table.Columns.Add("Pixel Position", typeof(double));
                table.Columns.Add(Names[c], typeof(double));
                for (var pixel = 0; pixel < Pixels; pixel++)
                    table.Rows.Add(pixel + 1, BitConverter.ToSingle(data, (c * Pixels + pixel) * 4));
            }
            return set;
        }
    }
}
