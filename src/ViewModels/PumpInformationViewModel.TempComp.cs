/*
 * Drives temperature compensation of the unit's RI reading from the view model side. A start/stop
 * command sets TempComp_Running and sends Mediator messages that fetch the interval and duration,
 * clear or keep the points, set the chart's y axis and start or stop generation. Each
 * RISensorStatus change sets TempComp_NewSensorStatus for the next point. Generated fit
 * coefficients sit in bindable properties and, on request, are copied into the RITempComp
 * registers and written to the unit; another command reads those registers back. The continue and
 * use-coefficients commands are disabled while a run is active.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Temperature compensation: generating coefficients from RI/temperature points (MainWindow
    /// samples, fits and charts them), monitoring, and the coefficients on the unit.
    /// </summary>
    public partial class PumpInformationViewModel
    {
        /// <summary>
        /// The unit's RI temperature compensation registers, in the order of its RITEMPCOMP structure.
        /// </summary>
        public class RITempComp
        {
            public GalravioRegister AppTempCompFirstOrderFit_C1 { get; private set; }
            public GalravioRegister AppTempCompSecondOrderFit_C1 { get; private set; }
            public GalravioRegister AppTempCompSecondOrderFit_C2 { get; private set; }
            public GalravioRegister AppTempCompCoeffsRezero { get; private set; }
            /// <summary>
            /// All four registers, in the same 0..3 index order passed to their constructors, so
            /// one read or write call covers the whole structure.
            /// </summary>
            public List<GalravioRegister> Registers { get; private set; }

            public RITempComp()
            {
                AppTempCompFirstOrderFit_C1 = Coefficient("AppTempCompFirstOrderFit_C1", "1st Order C1", "RI change per degree C of the first order compensation");
                AppTempCompSecondOrderFit_C1 = Coefficient("AppTempCompSecondOrderFit_C1", "2nd Order C1", "Linear term of the second order compensation");
                AppTempCompSecondOrderFit_C2 = Coefficient("AppTempCompSecondOrderFit_C2", "2nd Order C2", "Square term of the second order compensation; 0 selects the first order compensation");
                // Index 3, after the three coefficients; stored as UInt16, so it only ever holds
                // "0" or "1" as set by SetCurrentCoeffsRezero.
                AppTempCompCoeffsRezero = new GalravioRegister(typeof(UInt16), "AppTempCompCoeffsRezero", "Rezero with coefficients", "0", "0", "1", "", 1, "",
                    "Apply the coefficients together with a rezero of the compensated RI", GuiType.DropDown,
                    GalravioSerialCommandCode.RITEMPCOMP, GalravioSerialCommandCode.WRITE_RITEMPCOMP, "RITEMPCOMP", 3);
                Registers = new List<GalravioRegister> { AppTempCompFirstOrderFit_C1, AppTempCompSecondOrderFit_C1, AppTempCompSecondOrderFit_C2, AppTempCompCoeffsRezero };
            }

            /// <summary>
            /// The last argument is the index within the structure, derived from the field name:
            /// "..._C2" gives 2, a name containing "First" gives 0, and anything else gives 1. For
            /// example, "AppTempCompSecondOrderFit_C1" ends in C1 and lacks "First", so it gets 1.
            /// </summary>
            private static GalravioRegister Coefficient(string field, string label, string about)
            {
                return new GalravioRegister(typeof(float), field, label, "-1", "0", "1", "nD/degC", 1, "{0:E6}", about, GuiType.NumericEditBox,
                    GalravioSerialCommandCode.RITEMPCOMP, GalravioSerialCommandCode.WRITE_RITEMPCOMP, "RITEMPCOMP", (UInt16)(field.EndsWith("C2") ? 2 : field.Contains("First") ? 0 : 1));
            }
        }

        /// <summary>
        /// Starts in generate mode, so the first run records uncompensated RI unless the user
        /// switches to monitoring.
        /// </summary>
        private bool mGenerateMonitorCoeff_Checked = true;
        private eGC_TabMode mCurrentTabSelection = eGC_TabMode.TCC_COEFF;
        private float mTCCFirstOrderC1_Generated;
        private float mTCCSecondOrderC1_Generated;
        private float mTCCSecondOrderC2_Generated;
        private bool mGenCoeffSaveToFileChecked;
        private string mSaveTempCompFilename = "";
        private bool mTempComp_Running;
        private string mRunningTimeText = "";
        private string mTempCompStatus = "";

        public RITempComp RITempCompVM { get; private set; }

        public ICommand GenerateCoeffStartStopCommand { get; private set; }
        public ICommand TempCompContinueCommand { get; private set; }
        public ICommand TempCompUseCoeffCommand { get; private set; }
        public ICommand TempCompReadCommand { get; private set; }

        private void InitializeTempComp()
        {
            RITempCompVM = new RITempComp();
            // No CanExecute predicate, so the same command stays enabled while running and acts as
            // the stop button.
            GenerateCoeffStartStopCommand = new DelegateCommand(OnGenerateCoeff_StartStop_Click, null);
            // MainWindow starts the continued run once the file's points are loaded.
            TempCompContinueCommand = new DelegateCommand(p => Mediator.NotifyColleagues("SetupTempCompContinue", null), p => !TempComp_Running);
            TempCompUseCoeffCommand = new DelegateCommand(UseGeneratedCoeffs, p => !TempComp_Running);
            // Reads all four registers, including the rezero flag, and is allowed even during a
            // run.
            TempCompReadCommand = new DelegateCommand(p => ReadRegisters(RITempCompVM.Registers), null);

            // Each status poll brings a new sensor reading for the next point.
            PropertyChanged += (s, e) =>
            {
                // The handler only raises the flag. The run consumes it and clears it again at
                // each start.
                if (e.PropertyName == "RISensorStatus") TempComp_NewSensorStatus = true;
            };
        }

        /// <summary>
        /// Checked: generate coefficients (uncompensated RI, fits); unchecked: monitor the
        /// compensated RI with the coefficients on the unit.
        /// </summary>
        public bool GenerateMonitorCoeff_Checked
        {
            get { return mGenerateMonitorCoeff_Checked; }
            set
            {
                mGenerateMonitorCoeff_Checked = value;
                RaisePropertyChanged(() => GenerateMonitorCoeff_Checked);
                // Sends the inverse of the flag, so the axis message is true when monitoring
                // compensated RI. A start resends it so the chart matches the current mode.
                Mediator.NotifyColleagues("UpdateTCC_yaxis", !value);
            }
        }

        public eGC_TabMode CurrentTabSelection
        {
            get { return mCurrentTabSelection; }
            set { mCurrentTabSelection = value; RaisePropertyChanged(() => CurrentTabSelection); }
        }

        public float TCCFirstOrderC1_Generated
        {
            get { return mTCCFirstOrderC1_Generated; }
            set { mTCCFirstOrderC1_Generated = value; RaisePropertyChanged(() => TCCFirstOrderC1_Generated); }
        }

        public float TCCSecondOrderC1_Generated
        {
            get { return mTCCSecondOrderC1_Generated; }
            set { mTCCSecondOrderC1_Generated = value; RaisePropertyChanged(() => TCCSecondOrderC1_Generated); }
        }

        public float TCCSecondOrderC2_Generated
        {
            get { return mTCCSecondOrderC2_Generated; }
            set { mTCCSecondOrderC2_Generated = value; RaisePropertyChanged(() => TCCSecondOrderC2_Generated); }
        }

        public bool GenCoeffSaveToFileChecked
        {
            get { return mGenCoeffSaveToFileChecked; }
            set { mGenCoeffSaveToFileChecked = value; RaisePropertyChanged(() => GenCoeffSaveToFileChecked); }
        }

        public string SaveTempCompFilename
        {
            get { return mSaveTempCompFilename; }
            set { mSaveTempCompFilename = value; RaisePropertyChanged(() => SaveTempCompFilename); }
        }

        public bool TCC_fileHeaderWritten { get; set; }

        /// <summary>Seconds between points.</summary>
        public int Interval { get; set; }

        /// <summary>Seconds the generation runs.</summary>
        public uint Duration { get; set; }

        /// <summary>Set while a recorded test file is replayed instead of live readings.</summary>
        public bool UnitTestTCCMode { get; set; }

        public bool TempComp_NewSensorStatus { get; set; }

        public bool TempComp_Running
        {
            get { return mTempComp_Running; }
            set
            {
                mTempComp_Running = value;
                RaisePropertyChanged(() => TempComp_Running);
                // Prompts WPF to re-query CanExecute, so the commands gated on !TempComp_Running
                // update as soon as a run starts or stops.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string RunningTimeText
        {
            get { return mRunningTimeText; }
            set { mRunningTimeText = value; RaisePropertyChanged(() => RunningTimeText); }
        }

        public string TempCompStatus
        {
            get { return mTempCompStatus; }
            set { mTempCompStatus = value; RaisePropertyChanged(() => TempCompStatus); }
        }

        public void SetRunningTimeText(uint seconds)
        {
            // Uses the default TimeSpan format. For example, 90 seconds into a 3600-second run
            // gives "00:01:30 / 01:00:00".
            RunningTimeText = TimeSpan.FromSeconds(seconds).ToString() + " / " + TimeSpan.FromSeconds(Duration);
        }

        /// <summary>
        /// The second order C2 set on the unit; non-zero means the unit compensates with the
        /// second order fit.
        /// </summary>
        public float Set2ndCoeff
        {
            get
            {
                float c2;
                // If parsing fails, TryParse leaves c2 at 0, so an empty or unreadable register
                // value reads as first order compensation.
                float.TryParse(RITempCompVM.AppTempCompSecondOrderFit_C2.PumpRegisterValue, NumberStyles.Any, Utility.CurrentCultureInfo, out c2);
                return c2;
            }
        }

        /// <summary>
        /// The coefficient-mode radio buttons: the coefficients alone, or with a rezero. Apply
        /// writes it with the coefficients.
        /// </summary>
        public void SetCurrentCoeffsRezero(bool rezero)
        {
            // Only marks the register as changed; nothing is sent until WriteRegisters is called
            // with the register list.
            RITempCompVM.AppTempCompCoeffsRezero.SetChanged(rezero ? "1" : "0");
        }

        /// <summary>
        /// Starts a run (asking for the CSV file when saving, then reading interval and duration from
        /// the window and clearing the points unless continuing from a file) or stops the running one.
        /// </summary>
        public void OnGenerateCoeff_StartStop_Click(object param)
        {
            if (TempComp_Running)
            {
                // The flag is cleared before the stop message, so the commands re-enable and any
                // check of TempComp_Running already sees the run as stopped.
                TempComp_Running = false;
                Mediator.NotifyColleagues("StartGenerateTempCompCoeff", false);
                Logging.Info("OnGenerateCoeff_StartStop_Click() stop");
                return;
            }

            if (GenCoeffSaveToFileChecked)
            {
                var dlg = new System.Windows.Forms.SaveFileDialog
                {
                    DefaultExt = "csv",
                    Filter = "CSV file (*.csv)|*.csv|All files (*.*)|*.*",
                    Title = "Save Temperature Compensation Points",
                    FileName = "TCC_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv"
                };
                // Cancelling the dialog aborts the start entirely; no mediator messages are sent
                // and the run flag stays false.
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                SaveTempCompFilename = dlg.FileName;
                // Reset for the newly chosen file, since the flag belongs to whichever file was
                // last chosen.
                TCC_fileHeaderWritten = false;
            }

            // These requests come before the log line below, which reports Interval and Duration.
            Mediator.NotifyColleagues("GetTempComp_Interval", null);
            Mediator.NotifyColleagues("GetTempComp_Duration", null);
            // Only the parameter "Continue" keeps the existing points. Any other value, including
            // null, clears them.
            if ((param as string) != "Continue")
                Mediator.NotifyColleagues("ClearTempCompPoints", null);

            Mediator.NotifyColleagues("UpdateTCC_yaxis", !GenerateMonitorCoeff_Checked);
            // Cleared before the run starts, so only a status change after the start can mark a
            // new reading.
            TempComp_NewSensorStatus = false;
            // Set before the start message, which also disables the continue and use-coefficients
            // commands for the whole run.
            TempComp_Running = true;
            Logging.Info("OnGenerateCoeff_StartStop_Click() start Interval=" + Interval + " Duration=" + Duration);
            Mediator.NotifyColleagues("StartGenerateTempCompCoeff", true);
        }

        /// <summary>
        /// Writes the generated coefficients to the unit: "1" the first order fit (the second
        /// order terms go to 0), "2" the second order fit.
        /// </summary>
        private void UseGeneratedCoeffs(object param)
        {
            var c = Utility.CurrentCultureInfo;
            // Any parameter other than "2", including "1", takes the first order branch.
            if ((string)param == "2")
            {
                // The "R" round-trip format, with the same culture Set2ndCoeff parses with, lets
                // the float be parsed back to the same value. The first order C1 is left as it is
                // on the unit.
                RITempCompVM.AppTempCompSecondOrderFit_C1.SetChanged(TCCSecondOrderC1_Generated.ToString("R", c));
                RITempCompVM.AppTempCompSecondOrderFit_C2.SetChanged(TCCSecondOrderC2_Generated.ToString("R", c));
            }
            else
            {
                RITempCompVM.AppTempCompFirstOrderFit_C1.SetChanged(TCCFirstOrderC1_Generated.ToString("R", c));
                // Zeroing C2 is what makes the unit use the first order fit. C1 is zeroed as well,
                // so no stale second order term remains.
                RITempCompVM.AppTempCompSecondOrderFit_C1.SetChanged("0");
                RITempCompVM.AppTempCompSecondOrderFit_C2.SetChanged("0");
            }
            // Passes the whole list, so the rezero register chosen through SetCurrentCoeffsRezero
            // goes out with the coefficients.
            WriteRegisters(RITempCompVM.Registers);
        }
    }
}
