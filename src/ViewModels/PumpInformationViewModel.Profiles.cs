using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using GALRAVIO.Helpers;
using GALRAVIO.Models;
using Syncfusion.Windows.Tools.Controls;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Profiles A and B: what LoadProfileLatest fills, the profiling page's commands and check
    /// boxes, and the header of the files the program saves.
    /// </summary>
    public partial class PumpInformationViewModel
    {
        /// <summary>The time column of every profile table: the profile chart binds it by this name.</summary>
        private const string ProfileTimeColumn = "Time(sec)";
        private const string TimeStampFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// The HeaderInfo properties a saved file's header holds, one "name, value" line each;
        /// ReadProfileHeader sets them back by these names.
        /// </summary>
        private static readonly string[] HeaderFields =
        {
            "SystemName", "ConnectionDetails", "Module_Type", "CycleNum", "Code", "IsReference",
            "SampleInterval_ms", "StartOfCycle", "StartControl", "EndControl", "EndOfCycle"
        };

        private bool mProfileShowHideA, mProfileShowHideB, mProfileShownA = true, mProfileShownB = true;
        private bool mProfileButtonsEnabledA = true, mProfileButtonsEnabledB = true, mProfileCanLoadA = true, mProfileCanLoadB = true;
        private bool mProfileConcentration = true, mProfileRefractiveIndex = true, mProfileFluidTemp = true;
        private bool mProfilingShowCursor, mProfilingShowMarkersA, mProfilingShowMarkersB;
        private readonly Dictionary<string, ICommand> mPageCommands = new Dictionary<string, ICommand>();

        public HeaderInfo ProfileA { get; } = new HeaderInfo();
        public HeaderInfo ProfileB { get; } = new HeaderInfo();

        /// <summary>A profile's tables by trace name, as LoadProfileLatest fills them.</summary>
        public DataSet ProfileDataSetA { get; set; } = new DataSet();
        public DataSet ProfileDataSetB { get; set; } = new DataSet();

        /// <summary>Profile A's series on the profile chart area (mFormsPlot).</summary>
        public ProfileChartData Data { get; } = new ProfileChartData();
        internal readonly ChartArea mFormsPlot = new ChartArea();

        public class ProfileChartData
        {
            public Dictionary<string, ChartSeries> GraphSeriesA { get; } = new Dictionary<string, ChartSeries>();
        }

        // The latest or the reference cycle to load in place of the unit's current profile cycle;
        // with none set, LoadProfileLatest loads the current one.
        private bool DC_LoadedLatest, DC_LoadedReference;
        private uint? DC_LatestCycleLoaded, DC_LatestReferenceCycleLoaded;

        /// <summary>True once the profile's traces are on the chart (MainWindow sets it after binding them).</summary>
        public bool ProfileShowHideA { get { return mProfileShowHideA; } set { mProfileShowHideA = value; RaisePropertyChanged(() => ProfileShowHideA); } }
        public bool ProfileShowHideB { get { return mProfileShowHideB; } set { mProfileShowHideB = value; RaisePropertyChanged(() => ProfileShowHideB); } }
        /// <summary>False while the profile is hidden.</summary>
        public bool ProfileShownA { get { return mProfileShownA; } set { mProfileShownA = value; RaisePropertyChanged(() => ProfileShownA); } }
        public bool ProfileShownB { get { return mProfileShownB; } set { mProfileShownB = value; RaisePropertyChanged(() => ProfileShownB); } }
        public bool ProfileButtonsEnabledA { get { return mProfileButtonsEnabledA; } set { mProfileButtonsEnabledA = value; RaisePropertyChanged(() => ProfileButtonsEnabledA); } }
        public bool ProfileButtonsEnabledB { get { return mProfileButtonsEnabledB; } set { mProfileButtonsEnabledB = value; RaisePropertyChanged(() => ProfileButtonsEnabledB); } }
        public bool ProfileCanLoadA { get { return mProfileCanLoadA; } set { mProfileCanLoadA = value; RaisePropertyChanged(() => ProfileCanLoadA); } }
        public bool ProfileCanLoadB { get { return mProfileCanLoadB; } set { mProfileCanLoadB = value; RaisePropertyChanged(() => ProfileCanLoadB); } }

        // The trace check boxes: the charts show the traces checked.
        public bool ProfileConcentration { get { return mProfileConcentration; } set { mProfileConcentration = value; RaisePropertyChanged(() => ProfileConcentration); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool ProfileRefractiveIndex { get { return mProfileRefractiveIndex; } set { mProfileRefractiveIndex = value; RaisePropertyChanged(() => ProfileRefractiveIndex); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }
        public bool ProfileFluidTemp { get { return mProfileFluidTemp; } set { mProfileFluidTemp = value; RaisePropertyChanged(() => ProfileFluidTemp); Mediator.NotifyColleagues("RefreshVisibleProfileTraces", null); } }

        public bool ProfilingShowCursor { get { return mProfilingShowCursor; } set { mProfilingShowCursor = value; RaisePropertyChanged(() => ProfilingShowCursor); Mediator.NotifyColleagues("ProfileShowHideCursor", null); } }
        public bool ProfilingShowMarkersA { get { return mProfilingShowMarkersA; } set { mProfilingShowMarkersA = value; RaisePropertyChanged(() => ProfilingShowMarkersA); Mediator.NotifyColleagues("ProfileShowHideMarkersA", null); } }
        public bool ProfilingShowMarkersB { get { return mProfilingShowMarkersB; } set { mProfilingShowMarkersB = value; RaisePropertyChanged(() => ProfilingShowMarkersB); Mediator.NotifyColleagues("ProfileShowHideMarkersB", null); } }

        // The profiling page's commands; each takes "A" or "B".
        public ICommand ProfileLoadLatestCommand => PageCommand(LoadProfileLatest, p => PumpConnectInfo.Connected && (IsB(p) ? ProfileCanLoadB : ProfileCanLoadA));
        public ICommand ProfileLoadFileCommand => PageCommand(ProfileLoadFile, p => IsB(p) ? ProfileCanLoadB : ProfileCanLoadA);
        public ICommand ProfileSaveFileCommand => PageCommand(p => SendPath("ProfileSaveFile" + p, PickSaveFile("profile" + p + ".csv")), ProfileHasData);
        public ICommand ProfileShowCommand => PageCommand(p => ShowProfile(p, true), ProfileHasData);
        public ICommand ProfileHideCommand => PageCommand(p => ShowProfile(p, false), ProfileHasData);
        public ICommand ProfileRemoveCommand => PageCommand(ProfileRemove, ProfileHasData);

        private static bool IsB(object side)
        {
            return (string)side == "B";
        }

        private bool ProfileHasData(object side)
        {
            return IsB(side) ? ProfileShowHideB && ProfileButtonsEnabledB : ProfileShowHideA && ProfileButtonsEnabledA;
        }

        /// <summary>The command behind the calling property, made the first time it is asked for.</summary>
        private ICommand PageCommand(Action<object> execute, Predicate<object> canExecute, [CallerMemberName] string name = "")
        {
            ICommand command;
            if (!mPageCommands.TryGetValue(name, out command))
                mPageCommands.Add(name, command = new DelegateCommand(execute, canExecute));
            return command;
        }

        /// <summary>Hands the picked file to MainWindow's handler of the message (nothing when none was picked).</summary>
        private static void SendPath(string message, string path)
        {
            if (path != null)
                Mediator.NotifyColleagues(message, path);
        }

        private static string PickOpenFile()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*" };
            return dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dlg.FileName : null;
        }

        private void ShowProfile(object side, bool shown)
        {
            Mediator.NotifyColleagues((shown ? "ProfileShow" : "ProfileHide") + side, null);
            if (IsB(side)) ProfileShownB = shown;
            else ProfileShownA = shown;
        }

        private void ProfileRemove(object side)
        {
            Mediator.NotifyColleagues("ProfileRemove" + side, null);
            (IsB(side) ? ProfileB : ProfileA).Clear();
            if (IsB(side)) { ProfileShowHideB = false; ProfileShownB = true; }
            else { ProfileShowHideA = false; ProfileShownA = true; }
        }

        /// <summary>
        /// Reads the picked profile file's header into the profile, then has MainWindow load its
        /// data into the profile's series.
        /// </summary>
        private void ProfileLoadFile(object side)
        {
            var path = PickOpenFile();
            if (path == null)
                return;
            try
            {
                // A tampered file is refused before its header is read (MainWindow checks it again).
                if (Utility.VerifyImportFile(path) == Utility.FileCheck.HASH_INVALID)
                    throw new FormatException("Hash does not match in " + path);
                ReadProfileHeader(IsB(side) ? ProfileB : ProfileA, path);
            }
            catch (Exception)
            {
                ShowFileImportError(path);
                return;
            }
            Mediator.NotifyColleagues("ProfileLoadFile" + side, path);
        }

        /// <summary>
        /// Empties the profile's header, and gives its DataSet the tables LoadProfileLatest fills:
        /// one per trace, "Name (units)", and one per four-byte pair, named without " Low Byte".
        /// Each has the time column and a column named as the table: the words of a pair as sent
        /// (UInt16), every other value as a double.
        /// </summary>
        private void SetProfileDefault(HeaderInfo profile)
        {
            profile.Clear();
            var set = profile == ProfileB ? ProfileDataSetB : ProfileDataSetA;
            foreach (var trace in TracesDict.Keys)
            {
                var name = string.Format("{0} ({1})", TracesDict[trace], TracesUnitsDict[trace]);
                var pair = TracesFourBytePairsDict.Values.FirstOrDefault(p => p.Contains(trace));
                AddProfileTable(set, name, pair == null ? typeof(double) : typeof(ushort));
                if (pair != null && pair[0] == trace)
                    AddProfileTable(set, name.Replace(" Low Byte", ""), typeof(double));
            }
        }

        private static void AddProfileTable(DataSet set, string name, Type valueType)
        {
            if (set.Tables.Contains(name))
                return;
            var table = set.Tables.Add(name);
            table.Columns.Add(ProfileTimeColumn, typeof(double));
            table.Columns.Add(name, valueType);
        }

        /// <summary>How a profile header names the unit: its address, and the firmware it runs.</summary>
        private string GetPumpDetails(RegistryKeyPair connection)
        {
            return string.Format("{0} (firmware {1})", connection.ConnectionDetails, FirmwareVersionText);
        }

        public string GenerateFileHeader(HeaderInfo info, string fileType)
        {
            return GenerateFileHeader(info, fileType, "");
        }

        /// <summary>
        /// The lines a saved file starts with, each "name, value": the kind of file, when it was
        /// written, the header's time stamp and fields (a header of no unit yet gets the unit in
        /// use), the caller's own lines, and the column titles when the header names traces. No
        /// line is blank: a profile import counts them.
        /// </summary>
        public string GenerateFileHeader(HeaderInfo info, string fileType, string lines)
        {
            if (info.SystemName == "" && currentConnection != null)
            {
                info.SystemName = currentConnection.Name;
                info.ConnectionDetails = GetPumpDetails(currentConnection);
                info.Module_Type = mFwVerInfo.ModuleType;
            }
            var sep = Utility.Separator;
            var header = new StringBuilder();
            header.AppendLine("FileType" + sep + fileType);
            header.AppendLine("Written" + sep + DateTime.Now.ToString(TimeStampFormat, CultureInfo.InvariantCulture));
            header.AppendLine("TimeStamp" + sep + info.TimeStamp.ToString(TimeStampFormat, CultureInfo.InvariantCulture));
            foreach (var field in HeaderFields)
                header.AppendLine(field + sep + Convert.ToString(typeof(HeaderInfo).GetProperty(field).GetValue(info, null), CultureInfo.InvariantCulture));
            header.Append(lines);
            if (info.Tracenames.Count > 0)
                header.AppendLine(ProfileTimeColumn + sep + string.Join(sep, info.Tracenames));
            return header.ToString();
        }

        /// <summary>
        /// Sets the profile from the header GenerateFileHeader wrote at the top of a profile file:
        /// its fields, its trace names from the column titles, and the count of lines before the
        /// data. Throws FormatException when the file has no column titles; a header that can't be
        /// read whole leaves the profile as it was.
        /// </summary>
        private void ReadProfileHeader(HeaderInfo profile, string path)
        {
            var read = new HeaderInfo();
            var sep = Utility.Separator[0];
            foreach (var line in File.ReadLines(path))
            {
                read.NumHeaderLines++;
                var name = line.Split(sep)[0];
                var value = line.Substring(Math.Min(line.Length, name.Length + 1));
                if (name == ProfileTimeColumn)
                {
                    read.Tracenames.AddRange(value.Split(sep));
                    break;
                }
                if (name == "TimeStamp")
                    read.SetTimeStamp(DateTime.ParseExact(value, TimeStampFormat, CultureInfo.InvariantCulture));
                else if (HeaderFields.Contains(name))
                {
                    var field = typeof(HeaderInfo).GetProperty(name);
                    field.SetValue(read, Convert.ChangeType(value, field.PropertyType, CultureInfo.InvariantCulture), null);
                }
            }
            if (read.Tracenames.Count == 0)
                throw new FormatException("No column titles in " + path);

            SetProfileDefault(profile);
            profile.SetTimeStamp(read.TimeStamp);
            foreach (var field in HeaderFields.Select(f => typeof(HeaderInfo).GetProperty(f)))
                field.SetValue(profile, field.GetValue(read, null), null);
            profile.NumHeaderLines = read.NumHeaderLines;
            profile.Tracenames.AddRange(read.Tracenames);
            profile.BindingHeaderInfo();
        }
    }
}
