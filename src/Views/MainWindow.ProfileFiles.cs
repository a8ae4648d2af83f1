/*
 * Loads traces into the Profiling chart and saves them to delimited text files. Profile A uses
 * chart series from index 0 and profile B from index 4. Live data for B arrives as a DataSet whose
 * tables are named after trace display names. File imports for A and B check the file with
 * Utility.VerifyImportFile, then match each name in the profile's Tracenames to a display name
 * built from the trace dictionaries, and load the matching column into that trace's series through
 * a TeeChart TextSource. Saving writes a header, a time column, four values per sample and a
 * trailing hash line, which the loaders later drop. Each successful load or save turns the current
 * modal into a completion message with only "Ok" enabled.
 */
namespace GALRAVIO.Views
{
    using GALRAVIO.Helpers;
    using GALRAVIO.ViewModels;
    using GALRAVIO.Models;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using Steema.TeeChart.WPF.Data;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Profiling - load latest sensor data - B callback
        /// </summary>
        /// <param name="args">data set with last tables read from sensor.data</param>
        private void ProfileLoadLatestB(object args)
        {
            // A null argument passes the cast and is caught by the check below, so nothing is
            // redrawn and ProfileShowHideB stays as it was.
            DataSet dataSet = (DataSet)args;
            if (dataSet == null)
            {
                return;
            }
            // The trace list below drops element 1 of every TracesFourBytePairsDict value, so each
            // four-byte pair gets one series, named by its element 0.
            int traceStartSeries = 4;
            // Need to order the keys so that the Profiling chart draws the series from lowest to highest num value.
            List<PumpInformationViewModel.Traces> firstProfTraces = PumpInformationViewModel.TracesProfileNumDict.OrderBy(x => x.Value).Where(
            t => !PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[1]).ToArray().Contains(t.Key)).Select(z => z.Key).ToList();
            // The display name serves as the DataSet table name and as the column used for Y
            // values.
            string traceName = "";
            foreach (PumpInformationViewModel.Traces trace in firstProfTraces)
            {
                // The name has the form "Name (units)". The loaders and ProfileSaveFile's header
                // must produce the same text, or a trace will not match.
                traceName = string.Format("{0} ({1})", PumpInformationViewModel.TracesDict[trace], PumpInformationViewModel.TracesUnitsDict[trace]);
                // Element 0 of a pair stands for the whole pair, so " Low Byte" is removed; "X Low
                // Byte (u)" becomes "X (u)".
                if (PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[0]).ToArray().Contains(trace))
                {
                    traceName = traceName.Replace(" Low Byte", "");
                }
                // The list holds distinct keys, so IndexOf gives this loop's position; the trace
                // at position i goes to series 4 + i.
                int i = firstProfTraces.IndexOf(trace);
                // Old points are cleared before rebinding so the new data is not added to the
                // previous run's points.
                this.ProfilingTeeChart.Series[traceStartSeries + i].Clear();
                this.ProfilingTeeChart.Series[traceStartSeries + i].XValues.DataMember = "Time(sec)";
                this.ProfilingTeeChart.Series[traceStartSeries + i].YValues.DataMember = traceName;
                // The table must be named traceName and must hold the "Time(sec)" and traceName
                // columns set as data members above.
                this.ProfilingTeeChart.Series[traceStartSeries + i].DataSource = dataSet.Tables[traceName].DefaultView.Table;
                this.ProfilingTeeChart.Series[traceStartSeries + i].Visible = true;
                // CheckDataSource copies the rows from the bound table into the series points.
                this.ProfilingTeeChart.Series[traceStartSeries + i].CheckDataSource();
            }
            this._VM.ProfileShowHideB = true;
        }

        /// <summary>
        /// Profiling - open file - A callback
        /// </summary>
        /// <param name="args">string with full path of file to open</param>
        private void ProfileLoadFileA(object args)
        {
            string fileToOpen = (string)args;
            try
            {
                bool withHashCheck = false;
                List<string> fileToImport = null;

                // A valid hash means the file is read into memory so its last line can be dropped.
                // No hash means TextSource reads the file directly. An invalid hash or any other
                // result shows the import error and returns without touching the chart.
                Utility.FileCheck importResult = Utility.VerifyImportFile(fileToOpen);
                switch (importResult)
                {
                    case Utility.FileCheck.HASH_DOES_NOT_EXIST:
                        withHashCheck = false;
                        break;
                    case Utility.FileCheck.HASH_INVALID:
                        Mediator.NotifyColleagues("ShowFileImportError", fileToOpen);
                        return;
                    case Utility.FileCheck.HASH_VALID:
                        withHashCheck = true;
                        break;
                    default:
                        Mediator.NotifyColleagues("ShowFileImportError", fileToOpen);
                        return;
                }
                if (withHashCheck)
                {
                    // Removing empty lines makes the hash the last remaining line. Files from
                    // ProfileSaveFile end with an extra blank line, so without this filter the
                    // blank line, not the hash, would be dropped.
                    fileToImport = File.ReadAllLines(fileToOpen).Where(line => !string.IsNullOrEmpty(line)).ToList();
                }

                // Each header trace name of profile A is matched on its own, and names with no
                // matching trace are skipped.
                foreach (string tracename in ((PumpInformationViewModel)this.DataContext).ProfileA.Tracenames)
                {
                    // Need to figure out which header we are trying to import so we know which series we are populating.
                    // Build a list of all possible headers
                    PumpInformationViewModel.Traces mappedOutTrace = PumpInformationViewModel.Traces.ST_TRACE_ALL;
                    // The list is built as in ProfileLoadLatestB, so the same trace maps to the
                    // same relative position in both profiles.
                    List<PumpInformationViewModel.Traces> firstProfTraces = PumpInformationViewModel.TracesProfileNumDict.OrderBy(x => x.Value).Where(
                        t => !PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[1]).ToArray().Contains(t.Key)).Select(z => z.Key).ToList();
                    foreach (PumpInformationViewModel.Traces trace in firstProfTraces)
                    {
                        string traceName = string.Format("{0} ({1})", PumpInformationViewModel.TracesDict[trace], PumpInformationViewModel.TracesUnitsDict[trace]);
                        if (PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[0]).ToArray().Contains(trace))
                        {
                            traceName = traceName.Replace(" Low Byte", "");
                        }
                        // The comparison is exact and case-sensitive.
                        if (traceName == tracename)
                        {
                            mappedOutTrace = trace;
                            break;
                        }
                    }
                    // ST_TRACE_ALL stays as the "not found" value when no display name matched.
                    if (mappedOutTrace != PumpInformationViewModel.Traces.ST_TRACE_ALL)
                    {
                        // Need to know the index so we know which TChart.Series to put the data into.
                        int index = firstProfTraces.IndexOf(mappedOutTrace);

                        // A new TextSource per trace reads only the time column and this trace's
                        // column.
                        TextSource s = new TextSource();

                        // Header rows written by GenerateFileHeader are skipped using the line
                        // count stored in ProfileA.
                        s.HeaderLines = this._VM.ProfileA.NumHeaderLines;
                        // Only the first character of each separator string is used.
                        s.DecimalSeparator = Utility.NumberDecimalSeparator[0];
                        s.Separator = Utility.Separator[0];
                        // Column 0 is the time value that ProfileSaveFile writes first. Trace
                        // columns follow in series order, so position 2 reads column 3.
                        s.Fields.Add(0, "X");
                        s.Fields.Add(index + 1, tracename);
                        s.Series = this.ProfilingTeeChart.Series[index];

                        if (withHashCheck)
                        {
                            // Take(Count - 1) drops the hash line that ProfileSaveFile appends
                            // last.
                            s.LoadFromStrings(fileToImport.Take(fileToImport.Count() - 1).ToArray());
                        }
                        else
                        {
                            s.LoadFromFile(fileToOpen);
                        }

                        // The zoom is reset so the loaded data is shown at full extent.
                        this.ProfilingTeeChart.Zoom.Undo();
                        this.ProfilingTeeChart.Series[index].XValues.DataMember = "X";
                        this.ProfilingTeeChart.Series[index].YValues.DataMember = tracename;
                        this.ProfilingTeeChart.Series[index].XValues.Count = s.Series.Count;
                        this.ProfilingTeeChart.Series[index].YValues.Count = s.Series.Count;
                        this.ProfilingTeeChart.Series[index].DataSource = s;
                        this.ProfilingTeeChart.Series[index].CheckDataSource();
                    }
                }


            }
            catch (FormatException)
            {
                // Only FormatException is turned into an import error here; other exceptions leave
                // this method. The progress modal is left unchanged on this path.
                Mediator.NotifyColleagues("ShowFileImportError", fileToOpen);
                return;
            }
            // Loading A also sets the B flag to shown.
            this._VM.ProfileShowHideA = true;
            this._VM.ProfileShowHideB = true;
            this._VM.ShowOperationProgress = false;
            this._VM.OperationProgressBarIsOn = false;
            // The modal now shows a completion message, with Ok bound to
            // OnOkSaveAllSettingsProgressCommand and every Cancel setting cleared.
            this._VM.ProgressMessage = string.Format("Profile A successfully loaded from file:{0}", Environment.NewLine + fileToOpen);
            this._VM.CurrentModal.OkButtonText = "Ok";
            this._VM.CurrentModal.OkCommand = this._VM.OnOkSaveAllSettingsProgressCommand;
            this._VM.CurrentModal.OkButtonIsEnabled = true;
            this._VM.CurrentModal.OkButtonParameter = "";
            this._VM.CurrentModal.CancelButtonText = "";
            this._VM.CurrentModal.CancelCommand = null;
            this._VM.CurrentModal.CancelButtonIsDefault = false;
            this._VM.CurrentModal.CancelButtonIsEnabled = false;
            this._VM.CurrentModal.CancelButtonParameter = "";
        }

        /// <summary>
        /// Profiling - open file - B callback
        /// </summary>
        /// <param name="arg">string with full path of file to open</param>
        private void ProfileLoadFileB(object arg)
        {
            string fileToOpen = (string)arg;
            try
            {
                // Profile B files are checked as profile A's are: an invalid hash is rejected, and
                // the hash line of a valid one is left out of the data.
                Utility.FileCheck importResult = Utility.VerifyImportFile(fileToOpen);
                // Only an invalid hash is rejected here. A missing hash or any other result goes
                // on and loads the file directly, unlike profile A.
                if (importResult == Utility.FileCheck.HASH_INVALID)
                {
                    Mediator.NotifyColleagues("ShowFileImportError", fileToOpen);
                    return;
                }
                // The file is always read, but the lines are used only when the hash is valid.
                List<string> fileToImport = File.ReadAllLines(fileToOpen).Where(line => !string.IsNullOrEmpty(line)).ToList();
                foreach (string tracename in ((PumpInformationViewModel)this.DataContext).ProfileB.Tracenames)
                {
                    // Need to figure out which header we are trying to import so we know which series we are populating.
                    // Build a list of all possible headers
                    PumpInformationViewModel.Traces mappedOutTrace = PumpInformationViewModel.Traces.ST_TRACE_ALL;
                    List<PumpInformationViewModel.Traces> firstProfTraces = PumpInformationViewModel.TracesProfileNumDict.OrderBy(x => x.Value).Where(
                        t => !PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[1]).ToArray().Contains(t.Key)).Select(z => z.Key).ToList(); 
                    foreach (PumpInformationViewModel.Traces trace in firstProfTraces)
                    {
                        string traceName = string.Format("{0} ({1})", PumpInformationViewModel.TracesDict[trace], PumpInformationViewModel.TracesUnitsDict[trace]);
                        if (PumpInformationViewModel.TracesFourBytePairsDict.Select(p => p.Value[0]).ToArray().Contains(trace))
                        {
                            traceName = traceName.Replace(" Low Byte", "");
                        }
                        if (traceName == tracename)
                        {
                            mappedOutTrace = trace;
                            break;
                        }
                    }
                    if (mappedOutTrace != PumpInformationViewModel.Traces.ST_TRACE_ALL)
                    {
                        // Need to know the index so we know which TChart.Series to put the data into.
                        int index = 4 + firstProfTraces.IndexOf(mappedOutTrace);

                        // Here index is already 4 + position, so profile B fills series 4 onward.
                        TextSource s = new TextSource();

                        s.HeaderLines = ((PumpInformationViewModel)this.DataContext).ProfileB.NumHeaderLines;
                        s.DecimalSeparator = Utility.NumberDecimalSeparator[0];
                        s.Separator = Utility.Separator[0];
                        // Column index - 3 equals position + 1, the same column that profile A
                        // uses. Position 0 is read from column 1 into series 4.
                        s.Fields.Add(0, "X");
                        s.Fields.Add(index - 3, tracename);     // Offset by 3 to make index start at 1;
                        s.Series = this.ProfilingTeeChart.Series[index];
                        if (importResult == Utility.FileCheck.HASH_VALID)
                        {
                            s.LoadFromStrings(fileToImport.Take(fileToImport.Count() - 1).ToArray());
                        }
                        else
                        {
                            s.LoadFromFile(fileToOpen);
                        }

                        // The series is cleared after parsing. The rebinding that follows then
                        // reloads its points from the TextSource through CheckDataSource.
                        this.ProfilingTeeChart.Series[index].Clear();    // Clean first we need to erase the previous series;
                        this.ProfilingTeeChart.Series[index].XValues.DataMember = "X";
                        this.ProfilingTeeChart.Series[index].YValues.DataMember = tracename;
                        this.ProfilingTeeChart.Series[index].DataSource = s;
                        this.ProfilingTeeChart.Series[index].CheckDataSource();
                    }                    
                }
            }
            catch (FormatException)
            {
                Mediator.NotifyColleagues("ShowFileImportError", fileToOpen);
                return;
            }
            // Only the B flag is set, because profile A's series are not touched.
            this._VM.ProfileShowHideB = true;
            this._VM.ShowOperationProgress = false;
            this._VM.OperationProgressBarIsOn = false;
            this._VM.ProgressMessage = string.Format("Profile B successfully loaded from file:{0}", Environment.NewLine + fileToOpen);
            this._VM.CurrentModal.OkButtonText = "Ok";
            this._VM.CurrentModal.OkCommand = this._VM.OnOkSaveAllSettingsProgressCommand;
            this._VM.CurrentModal.OkButtonIsEnabled = true;
            this._VM.CurrentModal.OkButtonParameter = "";
            this._VM.CurrentModal.CancelButtonText = "";
            this._VM.CurrentModal.CancelCommand = null;
            this._VM.CurrentModal.CancelButtonIsDefault = false;
            this._VM.CurrentModal.CancelButtonIsEnabled = false;
            this._VM.CurrentModal.CancelButtonParameter = "";
        }


        /// <summary>
        /// Profiling - save file - callback
        /// </summary>
        /// <param name="arg1">file path to save</param>
        /// <param name="arg2">profile to save</param>
        private void ProfileSaveFile(object arg1, object arg2)
        {
            // A non-string path yields null and returns silently.
            string fileToSave = arg1 as string;
            if (fileToSave == null)
            {
                return;
            }
            if (arg2 == null)
            {
                return;
            }
            int traceStartSeries;
            // This placeholder is replaced in the switch. Any profile other than "A" or "B"
            // returns before a file is created.
            HeaderInfo headerInfo = new HeaderInfo();
            switch ((string)arg2)
            {
                case "A":
                    traceStartSeries = 0;
                    headerInfo = this._VM.ProfileA;
                    break;
                case "B":
                    traceStartSeries = 4;
                    headerInfo = this._VM.ProfileB;
                    break;
                default:
                    return;
            }
            try
            {
                // The whole output is built in memory and written once, so the hash covers exactly
                // what precedes it. StreamWriter creates or overwrites the file.
                using (StreamWriter outputFile = new StreamWriter(fileToSave))
                {
                    StringBuilder outputData = new StringBuilder();
                    outputData.Append(this._VM.GenerateFileHeader(headerInfo, "PROFILE"));
                    // The sample count comes from the profile's first series, and the loop reads
                    // that sample index from all four series.
                    int numSample = this.ProfilingTeeChart.Series[traceStartSeries].Count;
                    string line = string.Empty;
                    int sample = 0;
                    float progress = 0;
                    while (sample < (numSample))
                    {
                        // The progress value is a percentage; sample 50 of 200 gives 25.
                        progress = ((float)sample / (float)numSample) * 100;
                        this._VM.ProgressMessage = string.Format("Gathering Profile {0}: {1}...", (string)arg2, progress);
                        line = string.Empty;
                        for (int trace = 0; trace < 4; trace++)
                        {
                            // Each value is followed by the separator, so the line ends with one.
                            line += this.ProfilingTeeChart.Series[traceStartSeries + trace].YValues.Value[sample] + Utility.Separator;
                        }
                        // The time is GetSampleInterval() / 1000 times an offset term plus the
                        // sample number, and sample is incremented here after use. With an
                        // interval of 10 and a zero offset, sample 3 gives 0.03.
                        double currentCounterTime = (this.GetSampleInterval() / (1000D)) * ((long)(ulong.MaxValue * headerInfo.StartOfCycle) + (sample++));
                        // The time is written with three decimals in the current culture and goes
                        // first on the line, so loaders take column 0 as X; 0.03 becomes "0.030".
                        outputData.AppendLine(string.Format(Utility.CurrentCultureInfo, "{0:F3}", currentCounterTime) + Utility.Separator + line);
                    }

                    // The hash is computed over the header and all data lines, then added as the
                    // final line, which loaders strip with Take(Count - 1). An empty hash adds no
                    // line.
                    string hash = Utility.GenerateExportFileHash(outputData.ToString());
                    if (!string.IsNullOrEmpty(hash))
                    {
                        outputData.AppendLine(hash);
                    }

                    // WriteLine adds a newline after the builder's own final newline, which leaves
                    // a blank last line that the loaders filter out.
                    outputFile.WriteLine(outputData.ToString());

                    this._VM.ShowOperationProgress = false;
                    this._VM.OperationProgressBarIsOn = false;
                    this._VM.ProgressMessage = string.Format("Profile {0} successfully written to file.", arg2);
                    this._VM.CurrentModal.OkButtonText = "Ok";
                    this._VM.CurrentModal.OkCommand = this._VM.OnOkSaveAllSettingsProgressCommand;
                    this._VM.CurrentModal.OkButtonIsEnabled = true;
                    this._VM.CurrentModal.OkButtonParameter = "";
                    this._VM.CurrentModal.CancelButtonText = "";
                    this._VM.CurrentModal.CancelCommand = null;
                    this._VM.CurrentModal.CancelButtonIsDefault = false;
                    this._VM.CurrentModal.CancelButtonIsEnabled = false;
                    this._VM.CurrentModal.CancelButtonParameter = "";
                }
            }
            catch (Exception)
            {
                // Any exception, including one from reading the chart series, is reported as a
                // save error, and the modal is not switched to its completion state.
                Mediator.NotifyColleagues("ShowFileSaveError", fileToSave);
            }
        }
    }
}
