/*
 * Keeps the unit's concentration table, the temperature compensation and self-test registers, the
 * firmware version and the firmware download in step with the view. Edits reach mPendingRegisters
 * through the "RegisterValueChanged" and "NewGalravioRegisterNeedsClearing" messages. Apply groups
 * the pending registers by write command and hands each command's whole register set to
 * WriteRegisters. WriteRegisters packs and sends the values, marks the field the unit rejects, and
 * on success reads the set back through ReadRegisters, which clears those registers from the
 * pending set. SetRegistersStatus sends the outcome to the status text of the command's page. A
 * firmware download parses the image, sends it on a BackgroundWorker over its own connection, and
 * then reads the version again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Concentration table, register Apply, self tests, versions and firmware download.
    /// </summary>
    public partial class PumpInformationViewModel
    {
        // Entries of the unit's concentration table; 65535 marks an unused RI or concentration.
        public const int NUM_CONCN_ENTRIES = 10;
        /// <summary>
        /// ConcentrationDataSet compares values with this same number, as a double, to find unused
        /// entries, and deleting a row writes it into both of the row's registers.
        /// </summary>
        public const string CONCN_UNUSED = "65535";

        /// <summary>
        /// Registers holding an edit not yet written to the unit; as a set, repeated notices about
        /// one register add it once. ReadRegisters removes each register it reads back, and Apply
        /// writes the commands these registers belong to.
        /// </summary>
        private readonly HashSet<GalravioRegister> mPendingRegisters = new HashSet<GalravioRegister>();
        private bool mApplyButtonIsEnabled;
        private string mConcentrationUnits = "";
        private string mConcnTableStatus = "";
        private string mDiagTestStatus = "";
        private string mFirmwareStatus = "";
        private int mFirmwareProgress;
        private bool mDownloadingFirmware;
        /// <summary>
        /// Filled by ReadVersion. The version and module texts and GenerateFileHeader read it, the
        /// header only when it has no unit yet.
        /// </summary>
        internal VERSION_INFO mFwVerInfo;

        public ObservableCollection<ConcentrationEntry> ConcentrationItems { get; private set; }

        public ICommand ApplyCommand { get; private set; }
        public ICommand ConcnReadTableCommand { get; private set; }
        public ICommand ConcnAddRowCommand { get; private set; }
        public ICommand ConcnDeleteRowCommand { get; private set; }
        public ICommand ConcnUndoRowCommand { get; private set; }
        public ICommand ConcnOverwriteRowRICommand { get; private set; }
        public ICommand ConcnConvLoadCommand { get; private set; }
        public ICommand ConcnConvRemoveCommand { get; private set; }
        public ICommand ReadDiagTestCommand { get; private set; }
        public ICommand RunDiagTestCommand { get; private set; }
        public ICommand ReadVersionCommand { get; private set; }
        public ICommand DownloadFirmwareCommand { get; private set; }

        /// <summary>
        /// Builds the concentration table and temperature compensation registers, the commands of
        /// these pages, and the answers to the register controls' messages. The constructor calls it
        /// once PumpConnectInfo exists.
        /// </summary>
        internal void InitializeTables()
        {
            ConcentrationItems = new ObservableCollection<ConcentrationEntry>();
            for (int i = 0; i < NUM_CONCN_ENTRIES; i++)
            {
                // Row labels count from 1 while register names count from 0. The last argument
                // interleaves the entries: entry 3 gives RI 6 and concentration 7. RegistersOf
                // lists each row as RI then concentration, the order in which Pack and Unpack lay
                // out the table.
                ConcentrationItems.Add(new ConcentrationEntry(i.ToString(),
                    new GalravioRegister(typeof(float), "RI_" + i, "RI " + (i + 1), "1.28", CONCN_UNUSED, "1.44", "nD", 1, "{0:F6}",
                        "Refractive index of this table entry", GuiType.NumericEditBox, GalravioSerialCommandCode.CONCN_TABLE,
                        GalravioSerialCommandCode.WRITE_CONCN_TABLE, "CONCN_TABLE", (UInt16)(2 * i)),
                    new GalravioRegister(typeof(float), "Concentration_" + i, "Concentration " + (i + 1), "-10000", CONCN_UNUSED, "10000", "", 1, "{0:F3}",
                        "Concentration at the refractive index of this table entry", GuiType.NumericEditBox, GalravioSerialCommandCode.CONCN_TABLE,
                        GalravioSerialCommandCode.WRITE_CONCN_TABLE, "CONCN_TABLE", (UInt16)(2 * i + 1))
                    ));
            }
            InitializeTempComp();

            // Apply can run only while ApplyButtonIsEnabled is set; that setter asks WPF to query
            // this again.
            ApplyCommand = new DelegateCommand(p => ApplyPendingRegisters(), p => ApplyButtonIsEnabled);
            ConcnReadTableCommand = new DelegateCommand(p => ReadConcentrationTable(), null);
            ConcnAddRowCommand = new DelegateCommand(ConcnAddRow, null);
            ConcnDeleteRowCommand = new DelegateCommand(ConcnDeleteRow, null);
            ConcnUndoRowCommand = new DelegateCommand(ConcnUndoRow, null);
            ConcnOverwriteRowRICommand = new DelegateCommand(ConcnOverwriteRowRI, null);
            // Each load sends a new DataSet built from the current register values.
            ConcnConvLoadCommand = new DelegateCommand(p => Mediator.NotifyColleagues("ConcnConvLoad", ConcentrationDataSet()), null);
            ConcnConvRemoveCommand = new DelegateCommand(p => Mediator.NotifyColleagues("ConcnConvRemove", null), null);
            // The parameter may be a DiagTests value or its name; see ToDiagTest.
            ReadDiagTestCommand = new DelegateCommand(p => ReadRegisters(DiagTestsRegistersDict[ToDiagTest(p)]), null);
            RunDiagTestCommand = new DelegateCommand(p => RunDiagTest(ToDiagTest(p)), null);
            ReadVersionCommand = new DelegateCommand(p => ReadVersion(), null);
            // While a download runs, the command is disabled so a second one cannot start.
            DownloadFirmwareCommand = new DelegateCommand(p => DownloadFirmware(), p => !DownloadingFirmware);

            // mFwVerInfo (the module type profiles record) is read each time the unit connects.
            PumpConnectInfo.PropertyChanged += (s, e) => { if (PumpConnectInfo.Connected) ReadVersion(); };

            // This handler can only turn Apply off, and only once nothing is left pending. Apply
            // is turned on by the "ApplyButtonIsEnabled" message or by a changed register in the
            // handler below.
            Mediator.Register("RegisterValueChanged", arg =>
            {
                var reg = (GalravioRegister)arg;
                if (reg.RegisterValueChanged) mPendingRegisters.Add(reg);
                else mPendingRegisters.Remove(reg);
                if (mPendingRegisters.Count == 0) ApplyButtonIsEnabled = false;
            });
            Mediator.Register("ApplyButtonIsEnabled", arg => ApplyButtonIsEnabled = (bool)arg);
            // Anything other than a register is ignored. A changed register becomes pending and
            // enables Apply, but an unchanged one is not removed here. Either way the table
            // scrolls to the row that owns it, when there is one.
            Mediator.Register("NewGalravioRegisterNeedsClearing", arg =>
            {
                var reg = arg as GalravioRegister;
                if (reg == null) return;
                if (reg.RegisterValueChanged)
                {
                    mPendingRegisters.Add(reg);
                    ApplyButtonIsEnabled = true;
                }
                var entry = ConcentrationItems.FirstOrDefault(c => c.RI == reg || c.Concentration == reg);
                if (entry != null)
                    Mediator.NotifyColleagues("ConcnScrollIntoView", entry);
            });
        }

        public bool ApplyButtonIsEnabled
        {
            get { return mApplyButtonIsEnabled; }
            set
            {
                mApplyButtonIsEnabled = value;
                RaisePropertyChanged(() => ApplyButtonIsEnabled);
                // Makes WPF query CanExecute again, so the Apply button follows at once.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// The units shown with concentrations; the charts follow through "UpdateConcentrationUnits".
        /// </summary>
        public string ConcentrationUnits
        {
            get { return mConcentrationUnits; }
            set
            {
                mConcentrationUnits = value;
                RaisePropertyChanged(() => ConcentrationUnits);
                // Settings are written only when the units actually differ, but the charts are
                // notified on every set.
                if (Properties.Settings.Default.ConcentrationUnits != value)
                {
                    Properties.Settings.Default.ConcentrationUnits = value;
                    Properties.Settings.Default.Save();
                }
                Mediator.NotifyColleagues("UpdateConcentrationUnits", value);
            }
        }

        public string ConcnTableStatus
        {
            get { return mConcnTableStatus; }
            set { mConcnTableStatus = value; RaisePropertyChanged(() => ConcnTableStatus); }
        }

        public string DiagTestStatus
        {
            get { return mDiagTestStatus; }
            set { mDiagTestStatus = value; RaisePropertyChanged(() => DiagTestStatus); }
        }

        #region registers on the unit

        /// <summary>
        /// The text shown for a unit return code: its caption, then its description when there is one.
        /// </summary>
        internal static string ReturnCodeText(UInt16 returnCode)
        {
            // Lookup order: a known ReturnCodes caption comes first, with the description appended
            // only when it exists and differs from the caption. Then the network-layer table is
            // checked by raw number, and otherwise the number itself is shown, e.g. 1234 gives
            // "Return code 1234".
            var code = (ReturnCodes)returnCode;
            if (ReturnCodesDict.ContainsKey(code))
                return ReturnCodesDescriptionDict.ContainsKey(code) && ReturnCodesDescriptionDict[code] != ReturnCodesDict[code]
                    ? ReturnCodesDict[code] + ": " + ReturnCodesDescriptionDict[code]
                    : ReturnCodesDict[code];
            if (NPReturnCodesDict.ContainsKey(returnCode))
                return NPReturnCodesDict[returnCode];
            return "Return code " + returnCode;
        }

        // Codes whose reply data names the offending field by its BoundsErrorIndex.
        private static readonly ReturnCodes[] FieldErrorCodes =
        {
            ReturnCodes.ST_RET_BOUNDS_LOW, ReturnCodes.ST_RET_BOUNDS_HIGH,
            ReturnCodes.ST_RET_LOWER_RI_BOUND_EXCEEDED, ReturnCodes.ST_RET_UPPER_RI_BOUND_EXCEEDED,
            ReturnCodes.ST_RET_LOWER_CONCN_BOUND_EXCEEDED, ReturnCodes.ST_RET_UPPER_CONCN_BOUND_EXCEEDED,
            ReturnCodes.ST_RET_DUPLICATE_ENTRY_IN_TABLE, ReturnCodes.ST_RET_INVALID_ENTRY_IN_TABLE
        };

        /// <summary>
        /// Reads the registers of one command from the unit. Returns the return code text, or
        /// null on success.
        /// </summary>
        private string ReadRegisters(IList<GalravioRegister> regs)
        {
            UInt16 rc;
            // All registers in the list share one read command, so the first one's is used; an
            // empty list would throw here. A null reply means no answer came back.
            var reply = SendCommand(regs[0].ReadCmd, null, out rc);
            if (reply == null)
                return SetRegistersStatus(regs, "The unit could not be reached");
            if (rc != (UInt16)ReturnCodes.SUCCESS)
                return SetRegistersStatus(regs, ReturnCodeText(rc));

            // Unpack splits the reply by each register's type in list order, so the list must
            // follow the unit's layout.
            var values = RegisterPacking.Unpack(reply, regs.Select(r => r.mRegType).ToList());
            for (int i = 0; i < regs.Count; i++)
            {
                // Any edit is dropped before the unit's value is set, so the register no longer
                // counts as changed.
                regs[i].ClearValue();
                regs[i].PumpRegisterValue = values[i];
                mPendingRegisters.Remove(regs[i]);
            }
            // Apply stays enabled while other commands still have edits.
            ApplyButtonIsEnabled = mPendingRegisters.Count > 0;
            // After the concentration table is read, its rows and the conversion chart are
            // refreshed.
            if (regs[0].ReadCmd == GalravioSerialCommandCode.CONCN_TABLE)
                ConcentrationTableChanged();
            // Passing null shows the OK caption and returns null, which callers take as success.
            return SetRegistersStatus(regs, null);
        }

        /// <summary>
        /// Writes the edited values of one command's registers and reads back what the unit kept.
        /// A bounds, range or duplicate error marks the field the unit names.
        /// </summary>
        private string WriteRegisters(IList<GalravioRegister> regs)
        {
            // A value the register itself reports as bad (text that does not parse) is not sent.
            var bad = regs.Where(r => r[r.FieldName] != null).ToList();
            if (bad.Count > 0)
            {
                // Every bad register turns red, but the status names only the first one.
                MarkFieldErrors(bad);
                return SetRegistersStatus(regs, bad[0].LabelText + ": " + bad[0][bad[0].FieldName]);
            }
            UInt16 rc;
            // The values go as the registers' value strings, packed in list order by each
            // register's type.
            var data = RegisterPacking.Pack(regs.Select(r => r.mRegType).ToList(), regs.Select(r => r.PumpRegisterValue).ToList());
            var reply = SendCommand(regs[0].WriteCmd, data, out rc);
            if (reply == null)
                return SetRegistersStatus(regs, "The unit could not be reached");
            if (rc != (UInt16)ReturnCodes.SUCCESS)
            {
                // For these codes the first two bytes of the reply are read as a UInt16 index.
                // Registers whose BoundsErrorIndex matches it turn red. A reply shorter than two
                // bytes marks nothing.
                if (FieldErrorCodes.Contains((ReturnCodes)rc) && reply.Length >= 2)
                {
                    var index = BitConverter.ToUInt16(reply, 0);
                    MarkFieldErrors(regs.Where(r => r.BoundsErrorIndex == index));
                }
                return SetRegistersStatus(regs, ReturnCodeText(rc));
            }
            // On success the result is that of the read-back, and only then do these registers
            // leave the pending set. On any failure they stay pending and Apply stays enabled.
            return ReadRegisters(regs);
        }

        private void MarkFieldErrors(IEnumerable<GalravioRegister> regs)
        {
            foreach (var reg in regs)
            {
                // Red stays until something sets the brush again; RunDiagTest sets its registers
                // back to white before each run.
                reg.BrushObj = Brushes.Red;
                var entry = ConcentrationItems.FirstOrDefault(c => c.RI == reg || c.Concentration == reg);
                if (entry != null)
                    Mediator.NotifyColleagues("ConcnScrollIntoView", entry);
            }
        }

        private string SetRegistersStatus(IList<GalravioRegister> regs, string error)
        {
            // The status goes to a page chosen by the first register's read command: the
            // concentration table, the temperature compensation, or otherwise the self tests. Only
            // failures are logged, labelled by the write command.
            var text = error ?? ReturnCodesDict[ReturnCodes.ST_RET_OK];
            if (regs[0].ReadCmd == GalravioSerialCommandCode.CONCN_TABLE)
                ConcnTableStatus = text;
            else if (regs[0].ReadCmd == GalravioSerialCommandCode.RITEMPCOMP)
                TempCompStatus = text;
            else
                DiagTestStatus = text;
            if (error != null && Logging.IfLogging())
                Logging.Error(regs[0].WriteCmd + ": " + error);
            return error;
        }

        /// <summary>
        /// Apply: every command with edited registers gets its whole register set written.
        /// </summary>
        private void ApplyPendingRegisters()
        {
            // ToList fixes the command list before any write. Each successful write removes
            // registers from mPendingRegisters through ReadRegisters, which would break an
            // enumeration still running over the set. The whole set is written, so one edited RI
            // sends all twenty table registers.
            foreach (var writeCmd in mPendingRegisters.Select(r => r.WriteCmd).Distinct().ToList())
                WriteRegisters(RegistersOf(writeCmd));
        }

        private IList<GalravioRegister> RegistersOf(GalravioSerialCommandCode writeCmd)
        {
            if (writeCmd == GalravioSerialCommandCode.WRITE_CONCN_TABLE)
                return ConcentrationItems.SelectMany(c => new[] { c.RI, c.Concentration }).ToList();
            if (writeCmd == GalravioSerialCommandCode.WRITE_RITEMPCOMP)
                return RITempCompVM.Registers;
            // Any other command belongs to the self test whose second command matches it. First
            // throws when no test uses this command.
            return DiagTestsRegistersDict[DiagTestsCmdsDict.First(d => d.Value[1] == writeCmd).Key];
        }

        #endregion

        #region concentration table

        private void ReadConcentrationTable()
        {
            // RegistersOf is keyed by write command, so the table's write code selects its
            // registers for the read.
            ReadRegisters(RegistersOf(GalravioSerialCommandCode.WRITE_CONCN_TABLE));
        }

        // The row commands take the row's TableIndex as their parameter.
        private ConcentrationEntry ConcnRow(object param)
        {
            // The parameter's text is the row's position, since each row's TableIndex is its loop
            // index; a position past the end throws.
            return ConcentrationItems[int.Parse(param.ToString())];
        }

        /// <summary>
        /// Add: the row takes the RI the sensor reads now; its concentration is typed in.
        /// </summary>
        private void ConcnAddRow(object param)
        {
            // The row index is part of the message name, e.g. "OnConcnTableAddRow3". The payload
            // is null, then the calibrated RI with six decimals in the current culture, the
            // culture ConcentrationDataSet parses with.
            Mediator.NotifyColleagues("OnConcnTableAddRow" + param,
                new object[] { null, RISensorStatus.RefractiveIndex_Cal.ToString("F6", Utility.CurrentCultureInfo) });
            ConcnRow(param).UpdateRowVisibility();
        }

        /// <summary>
        /// Overwrite RI: keeps the concentration, replaces the RI by the one the sensor reads now.
        /// </summary>
        private void ConcnOverwriteRowRI(object param)
        {
            // Sends exactly the same message and payload as Add.
            ConcnAddRow(param);
        }

        private void ConcnDeleteRow(object param)
        {
            var row = ConcnRow(param);
            // A delete is an edit, so it waits for Apply like any other. It leaves the conversion
            // line at once because both values now read as unused.
            row.RI.SetChanged(CONCN_UNUSED);
            row.Concentration.SetChanged(CONCN_UNUSED);
            row.UpdateRowVisibility();
            ConcentrationTableChanged();
        }

        private void ConcnUndoRow(object param)
        {
            var row = ConcnRow(param);
            // Undo drops the row's edits, takes both registers out of the pending set, and
            // rechecks whether anything else still needs Apply.
            row.RI.ClearValue();
            row.Concentration.ClearValue();
            mPendingRegisters.Remove(row.RI);
            mPendingRegisters.Remove(row.Concentration);
            ApplyButtonIsEnabled = mPendingRegisters.Count > 0;
            row.UpdateRowVisibility();
            ConcentrationTableChanged();
        }

        /// <summary>
        /// A null scroll target goes with every refresh of the chart data.
        /// </summary>
        private void ConcentrationTableChanged()
        {
            foreach (var row in ConcentrationItems)
                row.UpdateRowVisibility();
            Mediator.NotifyColleagues("ConcnConvLoad", ConcentrationDataSet());
            Mediator.NotifyColleagues("ConcnScrollIntoView", null);
        }

        /// <summary>
        /// The table as the concentration chart plots it: "concnRI" holds every entry (unused
        /// ones as 65535), "conversion" the used entries in RI order, the line the unit
        /// interpolates on.
        /// </summary>
        private DataSet ConcentrationDataSet()
        {
            // Both tables have the same two double columns, so the chart can bind them alike.
            var dataSet = new DataSet();
            foreach (var name in new[] { "concnRI", "conversion" })
            {
                var table = new DataTable(name);
                table.Columns.Add("RI", typeof(double));
                table.Columns.Add("Concentration", typeof(double));
                dataSet.Tables.Add(table);
            }

            // A value typed in that does not parse counts as unused (it would throw here).
            Func<GalravioRegister, double> value = r =>
            {
                double d;
                // Any number style is accepted in the current culture; text that does not parse
                // gives 65535 and counts as unused.
                return double.TryParse(r.PumpRegisterValue, NumberStyles.Any, Utility.CurrentCultureInfo, out d) ? d : 65535;
            };
            var points = ConcentrationItems.Select(c => new[] { value(c.RI), value(c.Concentration) }).ToList();
            foreach (var p in points)
                dataSet.Tables["concnRI"].Rows.Add(p[0], p[1]);
            // Rows with either value unused are left out, and the rest are sorted by RI. For
            // entries (1.35, 20), (65535, 65535) and (1.33, 0), concnRI keeps all three while
            // conversion holds (1.33, 0) then (1.35, 20).
            foreach (var p in points.Where(p => p[0] != 65535 && p[1] != 65535).OrderBy(p => p[0]))
                dataSet.Tables["conversion"].Rows.Add(p[0], p[1]);
            return dataSet;
        }

        #endregion

        #region self tests

        private static DiagTests ToDiagTest(object param)
        {
            // A name that is not a DiagTests member makes Enum.Parse throw.
            return param is DiagTests ? (DiagTests)param : (DiagTests)Enum.Parse(typeof(DiagTests), param.ToString());
        }

        /// <summary>
        /// Writes the test's inputs with its second command, which runs it on the unit, and shows
        /// the results the unit then reports.
        /// </summary>
        private void RunDiagTest(DiagTests test)
        {
            var regs = DiagTestsRegistersDict[test];
            // Display-only results are emptied before each run so values from an earlier run do
            // not show; white clears earlier red marks.
            foreach (var reg in regs.Where(r => r.EntryType == GuiType.DisplayOnly))
                reg.NullifyValue();
            foreach (var reg in regs)
                reg.BrushObj = Brushes.White;
            var error = WriteRegisters(regs);
            // This replaces the status that SetRegistersStatus just set with one prefixed by the
            // test's name.
            DiagTestStatus = DiagTestsNamesDict[test] + ": " + (error ?? ReturnCodesDict[ReturnCodes.ST_RET_OK]);
        }

        #endregion

        #region versions

        public string FirmwareVersionText
        {
            // E.g. major 2, minor 1, build 15 gives "2.1.15".
            get { return string.Format("{0}.{1}.{2}", mFwVerInfo.Major, mFwVerInfo.Minor, mFwVerInfo.Build); }
        }

        public string ModuleTypeText
        {
            get
            {
                var module = (Modules)mFwVerInfo.ModuleType;
                // A known module shows its name and the enum name in brackets, and an unknown one
                // its raw number.
                return ModulesDict.ContainsKey(module) ? ModulesDict[module] + " (" + module + ")" : mFwVerInfo.ModuleType.ToString();
            }
        }

        internal void ReadVersion()
        {
            UInt16 rc;
            var reply = SendCommand(GalravioSerialCommandCode.VERSION, null, out rc);
            // On failure mFwVerInfo keeps its earlier value.
            if (reply == null || rc != (UInt16)ReturnCodes.SUCCESS)
            {
                FirmwareStatus = reply == null ? "The unit could not be reached" : ReturnCodeText(rc);
                return;
            }
            object packet = null;
            // The version structure is read from the start of the reply data.
            Utility.ByteArrayToStructure(reply, ref packet, typeof(VERSION_INFO));
            mFwVerInfo = (VERSION_INFO)packet;
            // Both texts derive from mFwVerInfo, so both are refreshed.
            RaisePropertyChanged(() => FirmwareVersionText);
            RaisePropertyChanged(() => ModuleTypeText);
        }

        #endregion

        #region firmware download

        /// <summary>
        /// Set while a firmware image goes to the unit; other requests to the unit hold off.
        /// </summary>
        public bool DownloadingFirmware
        {
            get { return mDownloadingFirmware; }
            set
            {
                mDownloadingFirmware = value;
                RaisePropertyChanged(() => DownloadingFirmware);
                // Requeries commands so the Download button follows this flag.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public int FirmwareProgress
        {
            get { return mFirmwareProgress; }
            set { mFirmwareProgress = value; RaisePropertyChanged(() => FirmwareProgress); }
        }

        public string FirmwareStatus
        {
            get { return mFirmwareStatus; }
            set { mFirmwareStatus = value; RaisePropertyChanged(() => FirmwareStatus); }
        }

        private void DownloadFirmware()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "S3 record file (*.s3;*.srec;*.mot)|*.s3;*.srec;*.mot|All files (*.*)|*.*",
                Title = "Select the firmware image"
            };
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            FirmwareImage image;
            try
            {
                // A file that cannot be read or parsed only sets the status text, and nothing is
                // sent.
                image = FirmwareImage.Parse(File.ReadAllLines(dlg.FileName));
            }
            catch (Exception ex)
            {
                FirmwareStatus = ex.Message;
                return;
            }

            // Set before the worker starts, so the command is already disabled while it runs.
            DownloadingFirmware = true;
            FirmwareProgress = 0;
            FirmwareStatus = string.Format("Downloading {0} bytes in {1} segments", image.Size, image.Segments.Count);

            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            // BackgroundWorker raises ProgressChanged and RunWorkerCompleted on the thread that
            // started it, so these handlers can set bound properties.
            worker.ProgressChanged += (s, e) => FirmwareProgress = e.ProgressPercentage;
            worker.DoWork += (s, e) => e.Result = SendFirmware(image, worker);
            worker.RunWorkerCompleted += (s, e) =>
            {
                DownloadingFirmware = false;
                // An exception in the worker counts as a communication error; otherwise the result
                // is the return code from SendFirmware. The flag is cleared in both cases.
                var rc = e.Error != null ? (UInt16)ReturnCodes.ST_RET_COMM_ERROR : (UInt16)e.Result;
                FirmwareStatus = rc == (UInt16)ReturnCodes.SUCCESS ? "Firmware download complete" : "Firmware download failed: " + ReturnCodeText(rc);
                if (e.Error != null && Logging.IfLogging()) Logging.Error("DownloadFirmware() " + e.Error.Message);
                // After a successful download the version is read again, so the new firmware
                // shows.
                if (rc == (UInt16)ReturnCodes.SUCCESS) ReadVersion();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Sends the image over a connection of its own; the status poller keeps off the line meanwhile.
        /// </summary>
        private UInt16 SendFirmware(FirmwareImage image, BackgroundWorker worker)
        {
            // The connection is opened for this download only and closed in the finally block,
            // even on an early return or an exception.
            var connection = CommunicationsInterface.NewConnection(mPriorityRequestQueue, mSendPumpRequest, mDataReceivedEvent);
            try
            {
                // When the connection did not open, nothing is sent and a communication error is
                // returned.
                if (!connection.Connected)
                    return (UInt16)ReturnCodes.ST_RET_COMM_ERROR;
                // a lost reply ends the download with its error (Flasher.RetryAfterFlashBurn sets its own)
                CommunicationsInterface.ReceiveTimeout(connection, 2000);
                // The user key is passed only when USER_KEY_VALID is set, otherwise null.
                return image.Download(CommunicationsInterface.Unit, connection, worker, USER_KEY_VALID ? USER_KEY : (UInt16?)null);
            }
            finally
            {
                CommunicationsInterface.ClientDirectClose(connection);
            }
        }

        #endregion
    }
}
