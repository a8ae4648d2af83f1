/*
 * Sets up the view model for a window run, opens a unit connection, and sends requests to the
 * unit. The constructor builds the status objects, the live traces, the connections list (the
 * Settings unit plus units remembered in the registry) and the menu. It then queues Connect for
 * when the dispatcher is idle. Connect picks a remembered connection, writes its host and port
 * into Settings and starts the PollUnit thread; Disconnect clears mConnectRequested and waits for
 * that thread. SendCommand opens a new connection for each request and always closes it. Work done
 * off the UI thread reaches the bindings through OnUiThread, using the context captured in the
 * constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.Models;
using GALRAVIO.Properties;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Start, connection and the request helper every part of the view model uses.
    /// </summary>
    public partial class PumpInformationViewModel
    {
        /// <summary>
        /// Passed with every request by SendCommand to CommunicationsInterface.SendBytes, together
        /// with the flag that says whether the key is set.
        /// </summary>
        internal UInt16 USER_KEY;
        internal bool USER_KEY_VALID;

        /// <summary>
        /// Set by Connect; SetConnected(true) stamps its LastConnectedTime and writes it back to
        /// the registry.
        /// </summary>
        internal RegistryKeyPair currentConnection;

        /// <summary>
        /// Connections opened for requests (CommunicationsInterface.NewConnection queues them):
        /// the poller skips its polls while one is still open, and waits on mSendPumpRequest
        /// between polls; mDataReceivedEvent counts the bytes of every reply.
        /// </summary>
        private readonly ConcurrentQueue<ClientDirectConnection> mPriorityRequestQueue = new ConcurrentQueue<ClientDirectConnection>();
        private readonly AutoResetEvent mSendPumpRequest = new AutoResetEvent(false);
        /// <summary>
        /// Handed to every new connection; it adds each reply's byte count to mTotalBytesReceived.
        /// </summary>
        private readonly Action<int> mDataReceivedEvent;

        /// <summary>
        /// Null when the constructor ran without a synchronization context; OnUiThread then runs
        /// actions inline.
        /// </summary>
        private readonly SynchronizationContext mUiContext;
        private Thread mPollThread;
        /// <summary>
        /// Written on the UI thread and read by the poll thread, hence volatile; it also decides
        /// which of ConnectCommand and DisconnectCommand is enabled.
        /// </summary>
        private volatile bool mConnectRequested;

        private string mCommsStatusDescription = "Not connected";
        private long mTotalBytesReceived;

        public PumpInformationViewModel()
        {
            mUiContext = SynchronizationContext.Current;
            mDataReceivedEvent = count =>
            {
                // Replies can arrive on several threads, so the count is added atomically;
                // TotalBytesReceived reads it with Interlocked.Read because a 64-bit read is not
                // atomic on every platform.
                Interlocked.Add(ref mTotalBytesReceived, count);
                RaisePropertyChanged(() => TotalBytesReceived);
            };

            PumpConnectInfo = new PumpConnection();
            PumpRTStatus = new PumpRealTimeStatus();
            SystemStatus = new SYSTEM_STATUS();
            RISensorStatus = new RI_SENSOR_STATUS();
            RISensorAverage = new RI_SENSOR_AVERAGE();
            CurrentModal = new ModalPrompt();
            PlotTrace = new PlotTraceQueues(4, NUM_POINTS);
            // Ordering by profile trace number makes list index equal trace number; each name
            // reads "Name (units)", as in HeaderInfo.Tracenames.
            RealTimeTraces = TracesProfileNumDict.OrderBy(t => t.Value)
                .Select(t => new RealTimeTrace { TraceName = string.Format("{0} ({1})", TracesDict[t.Key], TracesUnitsDict[t.Key]) })
                .ToList();
            // The decimal count is taken from the refractive-index-low display format: braces
            // trimmed, digits after the 'F'. For example "{0:F6}" gives "0:F6", then "6", then
            // "0.000000"; the format must contain an 'F' followed by a number, or int.Parse
            // throws.
            VertFormat = "0." + new string('0', int.Parse(TracesDisplayFormatsDict[Traces.ST_TRACE_REFRACTIVE_INDEX_LOW].Trim('{', '}').Split('F')[1]));

            Connections = new ObservableCollection<PumpConnection>();
            ConnectionsView = CollectionViewSource.GetDefaultView(Connections);
            // Must run before MenuOptions is built below, because the menu is made from
            // Connections.
            LoadRememberedConnections();

            ConnectCommand = new DelegateCommand(Connect, p => !mConnectRequested);
            DisconnectCommand = new DelegateCommand(p => Disconnect(), p => mConnectRequested);
            ClearConnectionsSearchStringCommand = new DelegateCommand(p => ConnectionSearchString = string.Empty, null);
            InitializeLiveCommands();
            InitializeTables();

            // One checkable "Connect to" item per connection known now; connections added to the
            // list later get no menu item.
            MenuOptions = new ObservableCollection<MenuOption>(Connections.Select(c => new MenuOption
            {
                Header = "Connect to " + c.Name,
                Command = ConnectCommand,
                CommandParameter = c,
                IsCheckable = true
            }));
            MenuOptions.Add(new MenuOption { Header = "Disconnect", Command = DisconnectCommand });
            MenuOptions.Add(new MenuOption { Header = "Enter Password", Command = EnterPasswordCommand });

            Mediator.Register("SaveFilteredConnections", SaveFilteredConnections);
            RegisterLiveMessages();

            // start talking to the unit at the address in Settings once the window has loaded:
            // the poller's first messages draw on the charts MainWindow makes in Loaded
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => Connect(null)));
        }

        /// <summary>
        /// App shows the main window only when this is set. The model has no run without the
        /// window: the live chart, recording and profiles all work through MainWindow's charts.
        /// </summary>
        public bool GuiShow { get; private set; } = true;

        public PumpConnection PumpConnectInfo { get; private set; }

        public string CommsStatusDescription
        {
            get { return mCommsStatusDescription; }
            set
            {
                mCommsStatusDescription = value;
                RaisePropertyChanged(() => CommsStatusDescription);
            }
        }

        public long TotalBytesReceived
        {
            get { return Interlocked.Read(ref mTotalBytesReceived); }
        }

        public ObservableCollection<MenuOption> MenuOptions { get; private set; }

        public ICommand ConnectCommand { get; private set; }
        public ICommand DisconnectCommand { get; private set; }

        #region connections list

        private const string ConnectionsRegistryKey = @"Software\GALRAVIO\Connections";
        private string mConnectionSearchString = string.Empty;
        private readonly List<RegistryKeyPair> mRememberedConnections = new List<RegistryKeyPair>();

        public ObservableCollection<PumpConnection> Connections { get; private set; }

        public ICollectionView ConnectionsView { get; private set; }

        public string ConnectionSearchString
        {
            get { return mConnectionSearchString; }
            set
            {
                // A null search becomes empty, and Refresh re-runs the view's filter against the
                // new string.
                mConnectionSearchString = value ?? string.Empty;
                RaisePropertyChanged(() => ConnectionSearchString);
                ConnectionsView.Refresh();
            }
        }

        public ICommand ClearConnectionsSearchStringCommand { get; private set; }

        /// <summary>
        /// The unit in Settings first, then the connections remembered from earlier sessions.
        /// </summary>
        private void LoadRememberedConnections()
        {
            // With the default settings this is "localhost:4001"; this entry is always index 0,
            // which Connect uses when given no connection.
            var settingsDetails = Settings.Default.UnitHost + ":" + Settings.Default.UnitPort;
            mRememberedConnections.Add(new RegistryKeyPair { Name = Settings.Default.UnitHost, ConnectionDetails = settingsDetails });

            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ConnectionsRegistryKey))
                {
                    if (key != null)
                    {
                        foreach (var name in key.GetSubKeyNames())
                        {
                            using (var sub = key.OpenSubKey(name))
                            {
                                var details = (string)sub.GetValue("ConnectionDetails", "");
                                // A registry entry with the same host:port as the Settings unit is
                                // skipped, so that unit is listed once.
                                if (details == settingsDetails)
                                    continue;
                                // LastConnectedTime is stored as ticks; a missing value reads as
                                // 0, that is DateTime.MinValue.
                                mRememberedConnections.Add(new RegistryKeyPair
                                {
                                    Name = name,
                                    ConnectionDetails = details,
                                    LastConnectedTime = new DateTime(Convert.ToInt64(sub.GetValue("LastConnectedTime", 0L)))
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A registry failure is only logged; the Settings unit and any entries read before
                // the failure stay in the list.
                Logging.Error("LoadRememberedConnections() " + ex.Message);
            }

            foreach (var pair in mRememberedConnections)
                Connections.Add(new PumpConnection { Name = pair.Name, IDDetails = pair.ConnectionDetails });
        }

        private void RememberConnection(RegistryKeyPair pair)
        {
            try
            {
                // The subkey is named after the connection, so saving a connection with an
                // existing name overwrites that entry.
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ConnectionsRegistryKey + "\\" + pair.Name))
                {
                    key.SetValue("ConnectionDetails", pair.ConnectionDetails);
                    key.SetValue("LastConnectedTime", pair.LastConnectedTime.Ticks);
                }
            }
            catch (Exception ex)
            {
                Logging.Error("RememberConnection() " + ex.Message);
            }
        }

        private void SaveFilteredConnections(object arg)
        {
            // The message argument must be a List<PumpConnection>; each line written is Name and
            // IDDetails joined by Utility.Separator, and tags are not saved.
            var connections = (List<PumpConnection>)arg;
            var path = PickSaveFile("connections.csv");
            if (path == null)
                return;
            try
            {
                File.WriteAllLines(path, connections.Select(c => c.Name + Utility.Separator + c.IDDetails));
            }
            catch (Exception)
            {
                ShowFileSaveError(path);
            }
        }

        #endregion

        #region connect / disconnect

        /// <summary>
        /// Connects to the unit of the given connection (a PumpConnection of the list), or to the
        /// unit in Settings when there is none, and starts polling it.
        /// </summary>
        private void Connect(object param)
        {
            var connection = param as PumpConnection;
            // Connections are matched by Name and the first match wins; a name that is not in the
            // remembered list makes First throw.
            currentConnection = connection == null
                ? mRememberedConnections[0]
                : mRememberedConnections.First(r => r.Name == connection.Name);

            // ConnectionDetails must be "host:port": "localhost:4001" gives host "localhost" and
            // port 4001. Anything else makes the indexing or int.Parse throw. Settings is changed
            // but not saved here.
            var details = currentConnection.ConnectionDetails.Split(':');
            Settings.Default.UnitHost = details[0];
            Settings.Default.UnitPort = int.Parse(details[1]);

            // The null guard covers a call made before the menu exists; only the entry for this
            // connection ends up checked.
            foreach (var option in MenuOptions ?? Enumerable.Empty<MenuOption>())
                option.IsChecked = option.CommandParameter is PumpConnection pc && pc.Name == currentConnection.Name;

            mConnectRequested = true;
            CommsStatusDescription = "Connecting to " + currentConnection.Name;
            mPollThread = new Thread(PollUnit) { IsBackground = true, Name = "PollUnit" };
            mPollThread.Start();
        }

        private void Disconnect()
        {
            mConnectRequested = false;
            // Clearing the flag first lets the poll loop end; the wait is capped at 5 seconds, and
            // Disconnect carries on whether or not the thread has finished.
            mPollThread?.Join(5000);
            foreach (var option in MenuOptions)
                option.IsChecked = false;
            SetConnected(false);
            CommsStatusDescription = "Not connected";
            PumpRTStatus.Clear();
            PlotTrace.Clear();
            Mediator.NotifyColleagues("ClearRealTimeTraces", null);
        }

        private void SetConnected(bool connected)
        {
            // Acts only on a change of state, so the registry write and the status text happen
            // once per connection.
            if (PumpConnectInfo.Connected == connected)
                return;
            PumpConnectInfo.Connected = connected;
            if (connected)
            {
                currentConnection.LastConnectedTime = DateTime.Now;
                RememberConnection(currentConnection);
                CommsStatusDescription = "Connected to " + currentConnection.Name;
            }
            // the poller calls this off the UI thread, whose CommandManager the buttons listen to
            OnUiThread(CommandManager.InvalidateRequerySuggested);
        }

        #endregion

        /// <summary>
        /// Sends one serial command (data may be null) to the unit and returns the reply data that
        /// follows the network and serial reply headers; returnCode is the network header's
        /// ReturnCode. Returns null when the unit can't be reached.
        /// </summary>
        internal byte[] SendCommand(GalravioSerialCommandCode cmd, byte[] data, out UInt16 returnCode)
        {
            // Preset so that every early return and every exception reports a communication error
            // to the caller.
            returnCode = (UInt16)ReturnCodes.ST_RET_COMM_ERROR;

            var clientConnection = CommunicationsInterface.NewConnection(
                mPriorityRequestQueue,
                mSendPumpRequest,
                mDataReceivedEvent);
            try
            {
                if (clientConnection == null || !clientConnection.Connected)
                    return null;

                // A reply that takes longer than 2000 ms counts as lost.
                CommunicationsInterface.ReceiveTimeout(clientConnection, 2000);

                if (!CommunicationsInterface.SendBytes(clientConnection, cmd, data, USER_KEY, USER_KEY_VALID))
                    return null;

                // a lost or late reply (ST_RET_COMM_ERROR): the unit can't be reached
                var reply = Replies.DecodeReply(CommunicationsInterface.ReceiveBytes(clientConnection), out returnCode);
                // Only a communication error gives null; a reply carrying a failure code is still
                // returned, so callers must check returnCode as ReadCurves does.
                return returnCode == (UInt16)ReturnCodes.ST_RET_COMM_ERROR ? null : reply;
            }
            catch (Exception ex)
            {
                Logging.Error("SendCommand(" + cmd + ") " + ex.Message);
                return null;
            }
            finally
            {
                // Runs on every path, including the early returns and exceptions, so no request
                // connection stays open.
                CommunicationsInterface.ClientDirectClose(clientConnection);
            }
        }

        /// <summary>
        /// Runs an action on the UI thread (inline when there is none, as in a console run).
        /// </summary>
        private void OnUiThread(Action action)
        {
            // Posting does not wait for the action, so anything the caller does after this line
            // can run before it.
            if (mUiContext == null)
                action();
            else
                mUiContext.Post(s => action(), null);
        }

        private static string PickSaveFile(string defaultName)
        {
            var dlg = new System.Windows.Forms.SaveFileDialog
            {
                FileName = defaultName,
                Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*"
            };
            // Null when the dialog is cancelled; every caller here returns on null without
            // writing.
            return dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dlg.FileName : null;
        }
    }
}
