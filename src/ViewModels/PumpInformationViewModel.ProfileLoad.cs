/*
 * Loads one recorded pump profile cycle into side A or side B of the profile view, on a background
 * worker. The work step picks a cycle number and sends the info request, retrying up to three
 * times. The info reply sizes the tables and fills the profile's header fields. Each trace is then
 * fetched in chunks of up to 450 samples, decoded when the reply marks it encoded, and written
 * into the side's DataSet; the low and high halves of the four-byte traces are then joined. A
 * progress report of 100 hands the data to the UI, and the completion handler re-enables the load
 * button and reports any error text left in the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GALRAVIO.Converters;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;
using Syncfusion.Windows.Tools.Controls;

namespace GALRAVIO.ViewModels
{
    public partial class PumpInformationViewModel : BaseViewModel
    {
        /// <summary>
        /// The param value picks the side: "A" or "B". Any other value makes the info step fail, so
        /// the load ends with "Error getting trace info". The cycle to load comes from the DC_*
        /// fields when they are set, otherwise from the pump's current profile cycle.
        /// </summary>
        public void LoadProfileLatest(object param)
        {
            // One load per side at a time: its button is enabled again when the load ends.
            if (IsB(param)) ProfileCanLoadB = false; else ProfileCanLoadA = false;
            // WorkerReportsProgress must be true: BackgroundWorker throws
            // InvalidOperationException on ReportProgress otherwise, and the UI handoff at 100
            // depends on those reports.
            BackgroundWorker worker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };

            // Runs on a worker thread. The side A table rebuild and the plot clearing go through
            // Dispatcher.Invoke. Any text left in e.Result is what the completion handler shows as
            // the failure.
            worker.DoWork += (sender, e) =>
            {
                // While firmware is downloading, the requested side is emptied and its controls
                // re-enabled without contacting the pump. e.Result stays null, so the completion
                // handler takes its success branch.
                if (DownloadingFirmware)
                {
                    switch ((string) param)
                    {
                        case "A":
                            Mediator.NotifyColleagues("ProfileRemoveA", null);
                            ProfileA.Clear();
                            ProfileShowHideA = false;
                            ProfileShownA = true;
                            ProfileButtonsEnabledA = true;
                            ProfileCanLoadA = true;
                            break;
                        case "B":
                            Mediator.NotifyColleagues("ProfileRemoveB", null);
                            ProfileB.Clear();
                            ProfileShowHideB = false;
                            ProfileShownB = true;
                            ProfileButtonsEnabledB = true;
                            ProfileCanLoadB = true;
                            break;
                    }
                    return;
                }

                // The connection shares the view model's request queue, send request and
                // data-received event. It is closed in the finally block below, or right away when
                // it did not connect.
                var clientConnection = CommunicationsInterface.NewConnection(
                    mPriorityRequestQueue,
                    mSendPumpRequest,
                    mDataReceivedEvent);
                
                // 1500 is the receive timeout passed for every ReceiveBytes call made on this
                // connection below.
                CommunicationsInterface.ReceiveTimeout(clientConnection, 1500);

                // With no connection the work returns with e.Result still null, so no error
                // message is shown to the user.
                if (clientConnection == null || !clientConnection.Connected)
                {
                    CommunicationsInterface.ClientDirectClose(clientConnection);
                    return;
                }

                // The finally block closes the connection on every way out of the work, including
                // exceptions thrown by table or packet access.
                try
                {
                object packet = null;

                // buf is reused for each outgoing request and each reply. ID tracks the byte
                // offset of the next structure in a reply, and Len holds the size of the one just
                // parsed.
                byte[] buf = null;
                var done = false;
                int ID = 0, Len = 0;
                // actual_cycle_size is the number of samples per trace after decoding.
                // encoded_cycle_sizes holds the transferred length for each trace slot and is
                // indexed by the trace's profile number, so those numbers must stay below 6.
                uint actual_cycle_size = 0;
                uint[] encoded_cycle_sizes = new uint[6];
                ushort encoding = 0;

                var get_profile_trace_info = new GET_PROFILE_TRACE_INFO();
                var get_profile_trace = new GET_PROFILE_TRACE();

                // success reports whether the info step filled the target profile. retry_count
                // counts attempts, including the first, against MAX_MESSAGE_RETRIES.
                var success = false;
                const int MAX_MESSAGE_RETRIES = 3;
                int retry_count = 0;
                var needs_retry = false;
                string tracename = "";



                // A cycle chosen through the DC_* fields is loaded instead of the pump's current
                // one. Side A uses the latest cycle and empties side B. Side B uses the reference
                // cycle and empties side A only for a reference load.
                if ((DC_LoadedLatest && DC_LatestCycleLoaded != null) ||
                    (DC_LoadedReference && DC_LatestReferenceCycleLoaded != null))
                {
                    switch ((string) param)
                    {
                        case "A":
                            get_profile_trace_info.Cycle = DC_LatestCycleLoaded.Value;
                            get_profile_trace.Cycle = DC_LatestCycleLoaded.Value;

                            Mediator.NotifyColleagues("ProfileRemoveB", null);
                            ProfileB.Clear();
                            ProfileShowHideB = false;
                            ProfileShownB = true;
                            ProfileButtonsEnabledB = true;
                            ProfileCanLoadB = true;

                            // Dispatcher.Invoke is synchronous, so ProfileDataSetA has its new
                            // tables before any reply is written into it. Only the combined tables
                            // of four-byte pairs are created here. For example, a trace named "X
                            // Low Byte (u)" gets the table "X (u)", with the time column and one
                            // double column. Side B keeps its existing ProfileDataSetB.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action) (() =>
                            {
                                Data.GraphSeriesA.Clear();
                                ProfileDataSetA = new DataSet();
                                foreach (var trace in TracesDict.OrderBy(t => t.Key))
                                {
                                    tracename = string.Format("{0} ({1})", TracesDict[trace.Key],
                                        TracesUnitsDict[trace.Key]);
                                    // Value[0] of each four-byte pair lists the trace whose values
                                    // are the low halves. Value[1] lists the high-half trace,
                                    // which is found later by swapping "Low Byte" for "High Byte"
                                    // in the name.
                                    if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key))
                                    {
                                        DataTable dt = new DataTable(tracename.Replace(" Low Byte", "").Trim());
                                        DataColumn col0 =
                                            new DataColumn(ProfileTimeColumn, typeof(double));
                                        DataColumn col1 = new DataColumn(
                                            tracename.Replace(" Low Byte", "").Trim(), typeof(double));
                                        dt.Columns.Add(col0);
                                        dt.Columns.Add(col1);
                                        ProfileDataSetA.Tables.Add(dt);
                                    }
                                }
                                // Clearing the plot here removes the chart of the previous side A
                                // load while the new data is being fetched.
                                if (mFormsPlot.Items.Count != 0) mFormsPlot.Items.Clear();
                            }));

                            break;
                        case "B":
                            if (DC_LoadedReference)
                            {
                                Mediator.NotifyColleagues("ProfileRemoveA", null);
                                ProfileA.Clear();
                                ProfileShowHideA = false;
                                ProfileShownA = true;
                                ProfileButtonsEnabledA = true;
                                ProfileCanLoadA = true;
                            }

                            // Side B always reads the reference cycle number in this branch, for
                            // latest loads as well as reference loads.
                            get_profile_trace_info.Cycle = DC_LatestReferenceCycleLoaded.Value;
                            get_profile_trace.Cycle = DC_LatestReferenceCycleLoaded.Value;
                            break;
                        default:
                            get_profile_trace_info.Cycle = PumpRTStatus.ProfileCycle;
                            get_profile_trace.Cycle = get_profile_trace_info.Cycle;
                            break;
                    }
                }
                else
                {
                    // Without a DC_* selection, the pump's current profile cycle is read. A
                    // reference profile still shown on side B is removed, so it is not compared
                    // against an unrelated cycle.
                    get_profile_trace_info.Cycle = PumpRTStatus.ProfileCycle;
                    get_profile_trace.Cycle = get_profile_trace_info.Cycle;

                    if (ProfileB.IsReference)
                    {
                        Mediator.NotifyColleagues("ProfileRemoveB", null);
                        ProfileB.Clear();
                        ProfileShowHideB = false;
                        ProfileShownB = true;
                        ProfileButtonsEnabledB = true;
                        ProfileCanLoadB = true;
                    }
                }

                // LEN is the number of samples asked for per trace request. For example, with an
                // encoded size of 1000, Start takes the values 0, 450 and 900. After the third
                // chunk Start becomes 1350, which is at least 1000, so the trace is complete.
                const ushort LEN = 450;
                get_profile_trace.Start = 0x00;
                get_profile_trace.Size = LEN;

                // The info request is sent at most MAX_MESSAGE_RETRIES times. A send failure or a
                // bad return code sets needs_retry, and a good reply ends the loop on the first
                // pass.
                do
                {
                    retry_count++;

                    buf = Utility.StructureToByteArray(get_profile_trace_info);
                    if (Logging.IfLogging()) Logging.Info("ProfileLoadLatest() send GET_PROFILE_TRACE_INFO");

                    if (CommunicationsInterface.SendBytes(clientConnection,
                        GalravioSerialCommandCode.GET_PROFILE_TRACE_INFO, buf, USER_KEY, USER_KEY_VALID))
                    {
                        buf = CommunicationsInterface.ReceiveBytes(clientConnection);
                        // Each reply begins with a NetworkReplyHeader. The value returned from
                        // parsing it is used as the offset of the SerialReplyMessageHeader that
                        // follows, and the payload structure starts after that.
                        ID = Utility.ByteArrayToStructure(buf, ref packet, typeof (NetworkReplyHeader));

                        var nrh = (NetworkReplyHeader) packet;

                        if (nrh.ReturnCode != (ulong) ReturnCodes.SUCCESS)
                        {
                            var errorstring = "";

                            if (ReturnCodesDict.ContainsKey((ReturnCodes) nrh.ReturnCode))
                                errorstring = ReturnCodesDict[(ReturnCodes) nrh.ReturnCode];
                            else
                                errorstring = nrh.ReturnCode.ToString();

                            if (Logging.IfLogging())
                                Logging.Error(
                                    string.Format("----------------------BAD RETURN FROM GET_PROFILE_TRACE_INFO: {0}---------------",
                                        errorstring));

                            // On the third bad reply the message is only logged. Because success
                            // stays false, the result set after the loop replaces it with "Error
                            // getting trace info".
                            if (retry_count < MAX_MESSAGE_RETRIES)
                            {
                                needs_retry = true;
                                if (Logging.IfLogging())
                                    Logging.Error(
                                        string.Format("----------------------RETRY GET_PROFILE_TRACE_INFO: {0}---------------",
                                            retry_count));
                            }
                            else
                            {
                                e.Result = "Reached maximum retries to get profile info";
                                needs_retry = false;
                                success = false;
                                Logging.Info(e.Result.ToString());
                            }

                            // In a do-while, continue goes straight to the loop condition, so a
                            // retry resends the same info request.
                            continue;
                        }

                        Len = Utility.ByteArrayToStructure(buf, ref packet, ID, typeof (SerialReplyMessageHeader));
                        ID += Len;

                        Len = Utility.ByteArrayToStructure(buf, ref packet, ID, typeof (GET_PROFILE_TRACE_INFO));

                        // The info payload supplies the decoded sample count, the encoded length
                        // of each of the six trace slots, and the encoding flag. The read loop
                        // below depends on all three.
                        actual_cycle_size = ((GET_PROFILE_TRACE_INFO) packet).UnencodedSize;
                        Array.Copy(((GET_PROFILE_TRACE_INFO) packet).EncodedSize, encoded_cycle_sizes, 6);
                        encoding = ((GET_PROFILE_TRACE_INFO) packet).Encoding;

                        switch ((string) param)
                        {
                            case "A":
                                // The profile is reset to defaults first, so no field from a
                                // previous load remains when the reply lacks it. The time value is
                                // read as epoch time and shown in local time.
                                SetProfileDefault(ProfileA);

                                ProfileA.CycleNum = ((GET_PROFILE_TRACE_INFO) packet).Cycle.ToString();
                                ProfileA.SetTimeStamp(UtcTimeConverter.GetTimeFromEpoch(((GET_PROFILE_TRACE_INFO) packet).Time)
                                    .ToLocalTime());
                                ProfileA.SystemName = currentConnection.Name;
                                ProfileA.ConnectionDetails = GetPumpDetails(currentConnection);
                                ProfileA.Module_Type = mFwVerInfo.ModuleType;
								ProfileA.StartOfCycle = ((GET_PROFILE_TRACE_INFO) packet).StartCycle;
                                ProfileA.EndOfCycle = ((GET_PROFILE_TRACE_INFO) packet).EndCycle;
                                ProfileA.Code = 202;
                                ProfileA.SampleInterval_ms = ((GET_PROFILE_TRACE_INFO) packet).SampleInterval;
		                        ProfileA.IsReference = false;

                                foreach (var trace in TracesDict.OrderBy(t => t.Key))
                                {
                                    tracename = string.Format("{0} ({1})", TracesDict[trace.Key],
                                        TracesUnitsDict[trace.Key]);
                                    // Each trace table is emptied and refilled with UnencodedSize
                                    // blank rows, so replies can write into Rows[Start + i/2] by
                                    // index. For example, with 300 samples the rows are 0 to 299.
                                    // The combined table of a four-byte pair gets the same number
                                    // of rows.
                                    ProfileDataSetA.Tables[tracename].Rows.Clear();

                                    if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key))
                                    {
                                        ProfileDataSetA.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows
                                            .Clear();
                                    }

                                    for (uint j = 0; j < ((GET_PROFILE_TRACE_INFO) packet).UnencodedSize; j++)
                                    {
                                        ProfileDataSetA.Tables[tracename].Rows.Add(
                                            ProfileDataSetA.Tables[tracename].NewRow());

                                        if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(
                                            trace.Key))
                                            ProfileDataSetA.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')]
                                                .Rows.Add(
                                                    ProfileDataSetA.Tables[
                                                            tracename.Replace(" Low Byte", "").TrimEnd(' ')]
                                                        .NewRow());
                                    }


                                    // Tracenames lists what the profile shows. A four-byte pair
                                    // appears once, under its combined name, and the high-half
                                    // trace is left out.
                                    if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key))
                                    {
                                        ProfileA.Tracenames.Add(tracename.Replace(" Low Byte", "").TrimEnd(' '));
                                    }
                                    else if (!TracesFourBytePairsDict.ToArray().Select(p => p.Value[1]).Contains(
                                        trace.Key))
                                    {
                                        ProfileA.Tracenames.Add(tracename);
                                    }
                                }


                                success = true;
                                needs_retry = false;
                                break;
                            case "B":
                                // Side B takes the same header fields and table sizing as side A,
                                // using ProfileDataSetB.
                                SetProfileDefault(ProfileB);

                                ProfileB.CycleNum = ((GET_PROFILE_TRACE_INFO) packet).Cycle.ToString();
                                ProfileB.SetTimeStamp(UtcTimeConverter.GetTimeFromEpoch(((GET_PROFILE_TRACE_INFO) packet).Time)
                                    .ToLocalTime());
                                ProfileB.SystemName = currentConnection.Name;
                                ProfileB.ConnectionDetails = GetPumpDetails(currentConnection);
                                ProfileB.EndOfCycle = ((GET_PROFILE_TRACE_INFO) packet).EndCycle;
                                ProfileB.Module_Type = mFwVerInfo.ModuleType;
								ProfileB.StartOfCycle = ((GET_PROFILE_TRACE_INFO) packet).StartCycle;
                                ProfileB.EndOfCycle = ((GET_PROFILE_TRACE_INFO) packet).EndCycle;
                                ProfileB.Code = 202;
								ProfileB.SampleInterval_ms = ((GET_PROFILE_TRACE_INFO) packet).SampleInterval;

                                foreach (var trace in TracesDict.OrderBy(t => t.Key))
                                {
                                    tracename = string.Format("{0} ({1})", TracesDict[trace.Key],
                                        TracesUnitsDict[trace.Key]);
                                    ProfileDataSetB.Tables[tracename].Rows.Clear();

                                    if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key))
                                    {
                                        ProfileDataSetB.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows
                                            .Clear();
                                    }


                                    for (uint j = 0; j < ((GET_PROFILE_TRACE_INFO) packet).UnencodedSize; j++)
                                    {
                                        ProfileDataSetB.Tables[tracename].Rows.Add(
                                            ProfileDataSetB.Tables[tracename].NewRow());

                                        if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(
                                            trace.Key))
                                            ProfileDataSetB.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')]
                                                .Rows.Add(
                                                    ProfileDataSetB.Tables[
                                                            tracename.Replace(" Low Byte", "").TrimEnd(' ')]
                                                        .NewRow());
                                    }


                                    if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key))
                                    {
                                        ProfileB.Tracenames.Add(tracename.Replace(" Low Byte", "").TrimEnd(' '));
                                    }
                                    else if (!TracesFourBytePairsDict.ToArray().Select(p => p.Value[1]).Contains(
                                        trace.Key))
                                    {
                                        ProfileB.Tracenames.Add(tracename);
                                    }
                                }

                                // A side B loaded through a DC_* selection is marked as the
                                // reference profile.
                                if ((DC_LoadedLatest) || (DC_LoadedReference)) ProfileB.IsReference = true;

                                success = true;
                                needs_retry = false;
                                break;
                            default:
                                success = false;
                                needs_retry = false;
                                break;
                        }
                    }
                    else
                    {
                        // A request that could not be sent is retried like a bad reply. The loop
                        // condition stops it after MAX_MESSAGE_RETRIES attempts.
                        needs_retry = true;
                        success = false;
                    }
                } while ((needs_retry) && (retry_count < MAX_MESSAGE_RETRIES));


                // last and MIN_TIMEOUT_REQUEST_MS space the trace requests. done marks a trace
                // read in full. isDone marks a read that ended early, which makes the load
                // incomplete.
                var last = DateTime.Now;
                double MIN_TIMEOUT_REQUEST_MS = 200;
                bool firstTime = true;
                bool isDone = false;
                if (success)
                {
                    var graphname = "";
                    var graphscale = 1.0;
                    int num_traces_loaded = 0;
                    // Traces are fetched in the dictionary's enumeration order. Each trace uses
                    // the slot given by TracesProfileNumDict in both the request and the encoded
                    // size table.
                    foreach (var trace in TracesDict)
                    {
                        graphname = string.Format("{0} ({1})", TracesDict[trace.Key], TracesUnitsDict[trace.Key]);
                        graphscale = TracesScaleDict[trace.Key];
                        get_profile_trace.Trace = (ushort) TracesProfileNumDict[trace.Key];
                        // profileData collects the raw encoded words of one trace and is used only
                        // when encoding is 1. The unencoded path writes straight into the table
                        // rows.
                        var profileData = new ushort[encoded_cycle_sizes[get_profile_trace.Trace]];
                        while (true)
                        {
                            retry_count++;
                            // The first request of a trace goes out at once. Later ones wait until
                            // 200 ms have passed since the last accepted chunk, and the loop spins
                            // until then.
                            if (firstTime || ((DateTime.Now - last) > TimeSpan.FromMilliseconds(MIN_TIMEOUT_REQUEST_MS)))
                            {
                                firstTime = false;
                                var advance = true;

                                buf = Utility.StructureToByteArray(get_profile_trace);
                                if (Logging.IfLogging()) Logging.Info("ProfileLoadLatest() send GET_PROFILE_TRACE");

                                if (CommunicationsInterface.SendBytes(clientConnection,
                                    GalravioSerialCommandCode.GET_PROFILE_TRACE, buf, USER_KEY, USER_KEY_VALID))
                                {
                                    buf = CommunicationsInterface.ReceiveBytes(clientConnection);
                                    ID = Utility.ByteArrayToStructure(buf, ref packet, typeof (NetworkReplyHeader));

                                    var nrh = (NetworkReplyHeader) packet;

                                    // A bad return code leaves Start unchanged, so the same chunk
                                    // is asked for again. On the third failure isDone ends the
                                    // trace as incomplete.
                                    if (nrh.ReturnCode != (ulong) ReturnCodes.SUCCESS)
                                    {
                                        var errorstring = "";

                                        if (ReturnCodesDict.ContainsKey((ReturnCodes) nrh.ReturnCode))
                                            errorstring = ReturnCodesDict[(ReturnCodes) nrh.ReturnCode];
                                        else
                                            errorstring = nrh.ReturnCode.ToString();

                                        if (Logging.IfLogging())
                                            Logging.Error(
                                                string.Format(
                                                    "----------------------BAD RETURN FROM GET_PROFILE_TRACE: {0}---------------",
                                                    errorstring));

                                        if (retry_count < MAX_MESSAGE_RETRIES)
                                        {
                                            needs_retry = true;
                                            if (Logging.IfLogging())
                                                Logging.Error(
                                                    string.Format(
                                                        "----------------------RETRY GET_PROFILE_TRACE: {0}---------------",
                                                        retry_count));
                                        }
                                        else
                                        {
                                            e.Result = "Reached maximum retries to get profile data";
                                            needs_retry = false;
                                            isDone = true;
                                            done = false;
                                            Logging.Info(e.Result.ToString());
                                        }

                                        advance = false;
                                    }
                                    else
                                    {
                                        Len = Utility.ByteArrayToStructure(buf, ref packet, ID,
                                            typeof (SerialReplyMessageHeader));
                                        ID += Len;

                                        // For example, a DataSize of 906 leaves 900 bytes, which
                                        // is 450 samples.
                                        var receivedSize = ((SerialReplyMessageHeader) packet).DataSize -
                                                           6; // -6 eats the encoded size of the cycle and 2 byte index


                                        // An empty payload means no more samples are coming. The
                                        // trace ends as incomplete rather than complete.
                                        if (receivedSize == 0)
                                        {
                                            needs_retry = false;
                                            isDone = true;
                                            done = false;
                                            advance = false;
                                        }
                                        else
                                        {
                                            for (var i = 0; i < receivedSize; i += 2)
                                            {
                                                // The read stops when the next two bytes would run
                                                // past the reply buffer, or when the sample index
                                                // passes the space available. That space is
                                                // profileData's length when encoded, or the decoded
                                                // sample count otherwise. Either case ends the trace
                                                // as incomplete.
                                                long sampleIndex = (long) get_profile_trace.Start + i/2;
                                                long sampleCapacity = encoding == 1
                                                    ? profileData.Length
                                                    : actual_cycle_size;
                                                if ((long) ID + i + 1 >= buf.Length || sampleIndex >= sampleCapacity)
                                                {
                                                    needs_retry = false;
                                                    isDone = true;
                                                    done = false;
                                                    advance = false;
                                                    break;
                                                }

                                                // Encoded words are kept raw and decoded only after
                                                // the whole trace has been read.
                                                if (encoding == 1)
                                                {
                                                    profileData[get_profile_trace.Start + i/2] =
                                                        BitConverter.ToUInt16(new byte[]
                                                        {
                                                            buf[ID + i],
                                                            buf[ID + i + 1]
                                                        }, 0);
                                                }
                                                else
                                                {
                                                    switch ((string) param)
                                                    {
                                                        case "A":
                                                            // The time column is (offset + sample index) ×
                                                            // SampleInterval_ms / 1000, in seconds; the offset
                                                            // comes from StartOfCycle. For example, index 10
                                                            // with a 5 ms interval adds 0.05 s.
                                                            var sampleIntervalA = ProfileA.SampleInterval_ms;
                                                            var valueA = (long)(ulong.MaxValue * ProfileA.StartOfCycle);
                                                            ProfileDataSetA.Tables[graphname]
                                                                    .Rows[(int) get_profile_trace.Start + i / 2][0] =
                                                                    (valueA + ((int)get_profile_trace.Start + i / 2)) *
                                                                (sampleIntervalA / 1000.0);
                                                            // Halves of four-byte pairs are stored as unsigned
                                                            // 16-bit values, with no scaling, so they can be
                                                            // joined later. Other traces are read as signed
                                                            // 16-bit values and divided by their scale. For
                                                            // example, on a little-endian machine, bytes 0x9C
                                                            // 0xFF give -100, which becomes -10.0 with a scale
                                                            // of 10.
                                                            if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key) ||
                                                                TracesFourBytePairsDict.ToArray().Select(p => p.Value[1]).Contains(trace.Key))
                                                            {
                                                                ProfileDataSetA.Tables[graphname]
                                                                    .Rows[(int)get_profile_trace.Start + i / 2][1] =
                                                                    BitConverter.ToUInt16(new byte[]
                                                                    {
                                                                        buf[ID + i],
                                                                        buf[ID + i + 1]
                                                                    }, 0);
                                                            }
                                                            else
                                                            {
                                                                var temp = BitConverter.ToInt16(new byte[]
                                                                {
                                                                    buf[ID + i],
                                                                    buf[ID + i + 1]
                                                                }, 0) / graphscale;
                                                                ProfileDataSetA.Tables[graphname]
                                                                    .Rows[(int)get_profile_trace.Start + i / 2][1] = temp;
                                                            }

                                                            break;
                                                        case "B":

                                                            // Same row layout as side A: time in column 0 and
                                                            // the value in column 1, indexed by the sample
                                                            // number within the cycle.
                                                            var sampleIntervalB = ProfileB.SampleInterval_ms;
                                                            var valueB = (long)(ulong.MaxValue * ProfileB.StartOfCycle);
                                                            ProfileDataSetB.Tables[graphname].Rows[(int) get_profile_trace.Start + i/2][0] = (valueB + ((int)get_profile_trace.Start + i / 2)) * (sampleIntervalB / 1000.0);

                                                            if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0])
                                                                .Contains(trace.Key) ||
                                                                TracesFourBytePairsDict.ToArray().Select(p => p.Value[1])
                                                                    .Contains(trace.Key))
                                                            {
                                                                ProfileDataSetB.Tables[graphname]
                                                                    .Rows[(int) get_profile_trace.Start + i/2][1] = BitConverter
                                                                        .ToUInt16(new byte[]
                                                                        {
                                                                            buf[ID + i],
                                                                            buf[ID + i + 1]
                                                                        }, 0);
                                                            }
                                                            else
                                                            {
                                                                var temp = BitConverter.ToInt16(new byte[]
                                                                {
                                                                    buf[ID + i],
                                                                    buf[ID + i + 1]
                                                                }, 0) / graphscale;
                                                                ProfileDataSetB.Tables[graphname]
                                                                    .Rows[(int) get_profile_trace.Start + i/2][1] = temp;
                                                            }

                                                            break;
                                                        default:
                                                            e.Result = "";
                                                            needs_retry = false;
                                                            done = false;
                                                            isDone = true;
                                                            break;
                                                    }
                                                }
                                            }


                                            // A chunk shorter than LEN is taken as the last one.
                                            // For example, 200 payload bytes give 100 samples,
                                            // which is under 450, so the trace is complete.
                                            if (receivedSize/2 < get_profile_trace.Size)
                                            {
                                                done = true;
                                                needs_retry = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // a request that did not go out is sent again, as a bad reply is; after the last try the load ends incomplete
                                    needs_retry = retry_count < MAX_MESSAGE_RETRIES;
                                    isDone = !needs_retry;
                                    advance = false;
                                }

                                // The request timer and Start move on only after a reply has been
                                // processed. Failed attempts resend the same chunk without waiting
                                // for the 200 ms gap.
                                if (advance)
                                {
                                    last = DateTime.Now;
                                    if (!needs_retry)
                                    {
                                        get_profile_trace.Start += LEN;
                                        // The end test uses the encoded length of this trace's
                                        // slot, because Start counts transferred words.
                                        if (get_profile_trace.Start >=
                                            encoded_cycle_sizes[TracesProfileNumDict[trace.Key]])
                                        {
                                            done = true;
                                            needs_retry = false;
                                        }
                                    }
                                }
                            }

                            // While a retry is pending and attempts remain, retry_count is kept,
                            // which bounds the retries for the current chunk. Otherwise the count
                            // is reset for the next chunk.
                            if (needs_retry)
                            {
                                if (retry_count < MAX_MESSAGE_RETRIES)
                                    continue;
                            }
                            retry_count = 0;
                            needs_retry = false;

                            if (done || isDone) break;
                        }

                        if (encoding == 1)
                        {
                            // Decoding must produce exactly actual_cycle_size samples. Any other
                            // count marks the trace incomplete, and no rows are written from it.
                            if (GALRAVIO.Helpers.Utility.DecodeProfileData(profileData, out var decodedProfile, actual_cycle_size) == actual_cycle_size)
                                for (var i = 0; i < actual_cycle_size; i++)
                                {
                                    switch ((string) param)
                                    {
                                        case "A":
                                            var valueA = (long)(ulong.MaxValue * ProfileA.StartOfCycle);
                                            var sampleIntervalA = ProfileA.SampleInterval_ms;
                                            ProfileDataSetA.Tables[graphname].Rows[i][0] = (valueA + i) * (sampleIntervalA / 1000.0);

                                            if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key) ||
                                                TracesFourBytePairsDict.ToArray().Select(p => p.Value[1]).Contains(trace.Key))
                                            {
                                                ProfileDataSetA.Tables[graphname].Rows[i][1] =
                                                    decodedProfile[i];
                                            }
                                            else
                                            {
                                                // Decoded words of ordinary traces are cast to short
                                                // before scaling, so values with the top bit set
                                                // become negative, matching the signed read on the
                                                // unencoded path.
                                                ProfileDataSetA.Tables[graphname].Rows[i][1] =
                                                    (short) decodedProfile[i]/graphscale;
                                            }

                                            break;
                                        case "B":

                                            var valueB = (long)(ulong.MaxValue * ProfileB.StartOfCycle);
                                            var sampleIntervalB = ProfileB.SampleInterval_ms;
                                            ProfileDataSetB.Tables[graphname].Rows[i][0] = (valueB + i) * (sampleIntervalB / 1000.0);
                                            if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace.Key) ||
                                                TracesFourBytePairsDict.ToArray().Select(p => p.Value[1]).Contains(trace.Key))
                                            {
                                                ProfileDataSetB.Tables[graphname].Rows[i][1] =
                                                    decodedProfile[i];
                                            }
                                            else
                                            {
                                                ProfileDataSetB.Tables[graphname].Rows[i][1] =
                                                    (short) decodedProfile[i]/graphscale;
                                            }
                                            break;
                                        default:
                                            e.Result = "";
                                            needs_retry = false;
                                            done = false;
                                            isDone = true;
                                            break;
                                    }
                                }
                            else
                            {
                                needs_retry = false;
                                isDone = true;
                                done = false;
                            }
                        }

                        // A trace that did not finish, or finished early, stops the whole load.
                        // The remaining traces are not requested and the combining step is
                        // skipped.
                        if (!done || isDone)
                        {
                            e.Result = "Profile data was incomplete";
                            break;
                        }

                        //prepare for next trace
                        firstTime = true;
                        // Start and firstTime are reset so the next trace begins at sample 0 and
                        // sends its first request without waiting.
                        get_profile_trace.Start = 0x00;
                        done = false;

                        //update progress bar
                        // 100 only once the four-byte traces below are combined
                        worker.ReportProgress((int)Math.Ceiling(++num_traces_loaded / 7.0 * 100));
                    }
                // The four-byte traces are combined only when every trace was read whole.
                if (e.Result == null)
                foreach (Traces trace in TracesDict.Keys)
                {
                    // Only traces listed as low halves start a join. The high half is found by
                    // name, by swapping "Low Byte" for "High Byte".
                    tracename = string.Format("{0} ({1})", TracesDict[trace],
                        TracesUnitsDict[trace]);

                    if (TracesFourBytePairsDict.ToArray().Select(p => p.Value[0]).Contains(trace))
                    {
                        switch ((string) param)
                        {
                            case "A":

                                // Each row joins the low and high 16-bit halves into a 32-bit
                                // signed value and divides it by the low trace's scale. The time
                                // is copied from the low-half table. For example, on a
                                // little-endian machine, low 16 and high 1 give 65552, which
                                // becomes 6555.2 with a scale of 10.
                                for (int i = 0; i < ProfileDataSetA.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows.Count; i++)
                                {
                                    var lowBytes = (ushort)ProfileDataSetA.Tables[tracename].Rows[i][1];
                                    var highBytes =
                                        (ushort)ProfileDataSetA.Tables[tracename.Replace("Low Byte", "High Byte")]
                                            .Rows[i][1];
                                    var combinedBytes = BitConverter.GetBytes(lowBytes).ToList();
                                    combinedBytes.AddRange(BitConverter.GetBytes(highBytes));

                                    ProfileDataSetA.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows[i]
                                            [0] =
                                        ProfileDataSetA.Tables[tracename].Rows[i][0];
                                    ProfileDataSetA.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows[i]
                                            [1] =
                                        ((double) BitConverter.ToInt32(combinedBytes.ToArray(), 0)/
                                         TracesScaleDict[trace]);
                                }
                                break;
                            case "B":

                                for (int i = 0; i < ProfileDataSetB.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows.Count; i++)
                                {
                                    var lowBytes = (ushort) ProfileDataSetB.Tables[tracename].Rows[i][1];
                                    var highBytes =
                                        (ushort) ProfileDataSetB.Tables[tracename.Replace("Low Byte", "High Byte")]
                                            .Rows[i][1];
                                    var combinedBytes = BitConverter.GetBytes(lowBytes).ToList();
                                    combinedBytes.AddRange(BitConverter.GetBytes(highBytes));

                                    ProfileDataSetB.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows[i]
                                            [0] =
                                        ProfileDataSetB.Tables[tracename].Rows[i][0];
                                    ProfileDataSetB.Tables[tracename.Replace(" Low Byte", "").TrimEnd(' ')].Rows[i]
                                            [1] =
                                        ((double) BitConverter.ToInt32(combinedBytes.ToArray(), 0)/
                                         TracesScaleDict[trace]);
                                }
                                break;
                        }
                    }
                }
                // This report is what makes the ProgressChanged handler publish the loaded data to
                // the UI.
                if (e.Result == null) worker.ReportProgress(100);
                }
                else
                {
                    // Any message from the info retries is replaced by this text, which is the one
                    // the user sees.
                    e.Result = "Error getting trace info";
                }
                }
                finally
                {
                CommunicationsInterface.ClientDirectClose(clientConnection);
                }
            };

            // Only the report of 100 acts. Smaller values only drive the progress bar bound
            // elsewhere.
            worker.ProgressChanged += (sender, e) =>
            {
                if (e.ProgressPercentage == 100)
                {

                    switch ((string)param)
                    {
                        case "A":
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                            {
                                mFormsPlot.Items.Clear();
                                // The side A chart is rebuilt from scratch. Each table becomes one
                                // series, named after the table, with the time column on the
                                // date-time X axis.
                                mFormsPlot.PrimaryAxis = new ChartDateTimeAxis(ChartDictionaries.OrientationType.X_Axis);
                                Data.GraphSeriesA.Clear();
                                ProfileDataSetA.Tables.Cast<DataTable>().ToList().ForEach(tbl =>
                                {
                                    // Rows whose time is 0 are dropped unless 0 is the smallest
                                    // time. For example, times {-0.5, 0, 0.5} keep -0.5 and 0.5,
                                    // while times {0, 0.5} keep both rows.
                                    double minTime = tbl.AsEnumerable()
                                        .Select(row => row.Field<double>(0))
                                        .Min();
                                    var filteredTable = tbl.AsEnumerable()
                                        .Where(row => row.Field<double>(0) != 0 || row.Field<double>(0) == minTime)
                                        .CopyToDataTable();
                                    Data.GraphSeriesA.Add(filteredTable.TableName, new ChartSeries(filteredTable, ProfileTimeColumn, filteredTable.TableName));
                                });
                                ProfileA.DeserializedChartData = Data.GraphSeriesA;
                                Mediator.NotifyColleagues("ProfileAdd", ProfileA);
                                ProfileA.ViewCommand.Execute(null);
                                mFormsPlot.FormsPlotAnnotations.ResetLimitLines();
                                // Side A clears both DC flags after publishing, so the next load
                                // falls back to the pump's current cycle.
                                DC_LoadedLatest = DC_LoadedReference = false;
                                ProfileA.BindingHeaderInfo();
                            }));

                            ProfileShowHideA = false;
                            ProfileShownA = true;
                            ProfileButtonsEnabledA = true;
                            ProfileCanLoadA = true;
                            // Clearing the chosen cycle numbers makes the next load without a DC_*
                            // selection use PumpRTStatus.ProfileCycle.
                            DC_LatestCycleLoaded = null;
                            DC_LatestReferenceCycleLoaded = null;
                            Mediator.NotifyColleagues("ProfileLoadLatestA", ProfileDataSetA);
                            break;
                        case "B":

                            // Side B repeats the reference marking and passes its DataSet on
                            // through the mediator. Its chart series are not rebuilt in this
                            // handler.
                            if (DC_LoadedLatest || DC_LoadedReference)
                            {
                                ProfileB.IsReference = true;
                            }

                            DC_LatestReferenceCycleLoaded = null;

                            ProfileShowHideB = false;
                            ProfileShownB = true;
                            ProfileButtonsEnabledB = true;
                            ProfileCanLoadB = true;
                            Mediator.NotifyColleagues("ProfileLoadLatestB", ProfileDataSetB);
                            break;
                    }
                }
            };

            // The load button of the side is enabled again whatever the outcome.
            // InvalidateRequerySuggested makes WPF re-check command CanExecute, so bound buttons
            // update at once.
            worker.RunWorkerCompleted += (sender, e) => {
                if (IsB(param)) ProfileCanLoadB = true; else ProfileCanLoadA = true;
                CommandManager.InvalidateRequerySuggested();

                // A throw in the load is reported with its message; reading e.Result would rethrow it.
                var result = e.Error != null ? e.Error.Message : e.Result;
                // Any non-null result counts as a failure, including the empty string that the
                // default branches set for an unknown side.
                if (result != null)
                {
                    Logging.Error("Error loading profile data: " + result);
                    ShowMessage("Unable to load the profile: " + result);
                }
                else
                {
                    Logging.Error("Loaded profile data...");
                }
            };

            // The work runs asynchronously, so LoadProfileLatest returns before any request is
            // sent.
            worker.RunWorkerAsync();
        }

    }
}
