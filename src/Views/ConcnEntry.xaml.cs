/*
 * A WPF row editor for a concentration table: it pairs a concentration text box with an RI text
 * box and forwards its add, undo, delete and overwrite buttons to commands bound from outside.
 * Each button command is built lazily and calls the matching bound command only when that
 * command's CanExecute allows it. Setting TableIndex subscribes the control to a Mediator message
 * named for that index, whose two strings fill the boxes on the UI thread. Typing in either box is
 * debounced. After a pause of about 300 ms, the data context updates its row visibility and a
 * Mediator message carries the edited value.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALRAVIO.Helpers;
using GALRAVIO.Models;

// ReSharper disable InconsistentNaming
namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for ConcnEntry.xaml
    /// </summary>
    public partial class ConcnEntry : UserControl
    {
        /// <summary>
        /// The button wrappers below read these four command properties at click time, so a
        /// rebinding takes effect on the next click.
        /// </summary>
        public static readonly DependencyProperty AddRowCommandProperty =
            DependencyProperty.Register("AddRowCommand", typeof(ICommand), typeof(ConcnEntry),
                new UIPropertyMetadata(AddRowCommandPropertyChanged));
        public static readonly DependencyProperty UndoRowCommandProperty =
            DependencyProperty.Register("UndoRowCommand", typeof(ICommand), typeof(ConcnEntry),
                new UIPropertyMetadata(UndoRowCommandPropertyChanged));
        public static readonly DependencyProperty DeleteRowCommandProperty =
            DependencyProperty.Register("DeleteRowCommand", typeof(ICommand), typeof(ConcnEntry),
                new UIPropertyMetadata(DeleteRowCommandPropertyChanged));
        /// <summary>
        /// TableIndex is both the suffix of the Mediator message name this control listens to and
        /// the parameter passed to OverwriteRowRICommand.
        /// </summary>
        public static readonly DependencyProperty TableIndexProperty =
            DependencyProperty.Register("TableIndex", typeof(string), typeof(ConcnEntry), new UIPropertyMetadata(TableIndexPropertyChanged));
        public static readonly DependencyProperty OverwriteRowRICommandProperty =
            DependencyProperty.Register("OverwriteRowRICommand", typeof(ICommand), typeof(ConcnEntry),
                new UIPropertyMetadata(OverwriteRowRICommandPropertyChanged));
        /// <summary>
        /// Both visibility properties default to Visible and have no change callback.
        /// </summary>
        public static readonly DependencyProperty IsDeleteButtonVisibleProperty =
            DependencyProperty.Register("IsDeleteButtonVisible", typeof(Visibility), typeof(ConcnEntry), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IsUndoButtonVisibleProperty =
            DependencyProperty.Register("IsUndoButtonVisible", typeof(Visibility), typeof(ConcnEntry), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Each keystroke in either box sets this event to cut short the pause wait started by the
        /// previous keystroke.
        /// </summary>
        ManualResetEvent _delayMSE;
        /// <summary>
        /// Waits up to 300 ms on _delayMSE and returns true only when the wait timed out, meaning
        /// no newer keystroke signalled it in that time.
        /// </summary>
        Func<bool> TBDelay;
        /// <summary>
        /// Counts keystrokes across both boxes. It is volatile because the UI thread writes it and
        /// the pool thread that finishes the wait reads it.
        /// </summary>
        volatile int _keystroke;
        /// <summary>
        /// Backing fields for the button commands; each is created on first get and reused after
        /// that.
        /// </summary>
        private DelegateCommand mOnUndoRowButtonClick;
        private DelegateCommand mOnDeleteRowButtonClick;
        private DelegateCommand mOnOverwriteRowRIButtonClick;
        private DelegateCommand mOnAddRowButtonClick;
        private ConcentrationEntry _context;

        public ICommand OnUndoRowButtonClick
        {
            get
            {
                // The button's param is passed unchanged to the bound UndoRowCommand.
                if (mOnUndoRowButtonClick == null)
                    mOnUndoRowButtonClick = new DelegateCommand(param =>
                    {
                        if (UndoRowCommand.CanExecute(param))
                            UndoRowCommand.Execute(param);

                    }, null);

                return mOnUndoRowButtonClick;
            }
        }
        public ICommand OnDeleteRowButtonClick
        {
            get
            {
                if (mOnDeleteRowButtonClick == null)
                    mOnDeleteRowButtonClick = new DelegateCommand(param =>
                    {

                        // Both boxes are reset to 65535.0 before the delete runs, even if the
                        // bound command's CanExecute then returns false.
                        txtConcnRegValue.Text = "65535.0";
                        txtRIRegValue.Text = "65535.0";

                        if (DeleteRowCommand.CanExecute(param))
                            DeleteRowCommand.Execute(param);

                    }, null);

                return mOnDeleteRowButtonClick;
            }
        }
        public ICommand OnOverwriteRowRIButtonClick
        {
            get
            {
                if (mOnOverwriteRowRIButtonClick == null)
                    mOnOverwriteRowRIButtonClick = new DelegateCommand(param =>
                    {
                        // This wrapper ignores the button's param and sends this control's
                        // TableIndex to both CanExecute and Execute.
                        if (OverwriteRowRICommand.CanExecute(TableIndex))
                            OverwriteRowRICommand.Execute(TableIndex);

                    }, null);

                return mOnOverwriteRowRIButtonClick;
            }
        }
        public ICommand OnAddRowButtonClick
        {
            get
            {
                if (mOnAddRowButtonClick == null)
                    mOnAddRowButtonClick = new DelegateCommand(param =>
                    {
                        // The add button uses the same reset as delete: both boxes become 65535.0
                        // before the add command, whether or not it executes.
                        txtConcnRegValue.Text = "65535.0";
                        txtRIRegValue.Text = "65535.0";
                        if (AddRowCommand.CanExecute(param))
                            AddRowCommand.Execute(param);

                    }, null);

                return mOnAddRowButtonClick;
            }
        }

        public ICommand AddRowCommand
        {
            get { return (ICommand)GetValue(AddRowCommandProperty); }
            set { SetValue(AddRowCommandProperty, value); }
        }
        /// <summary>
        /// When this callback runs, the stored value is already e.NewValue, so writing it back
        /// leaves the property unchanged.
        /// </summary>
        private static void AddRowCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ConcnEntry;
            if (control != null && e.Property == AddRowCommandProperty)
                control.AddRowCommand = (ICommand)e.NewValue;
        }

        public ICommand UndoRowCommand
        {
            get { return (ICommand)GetValue(UndoRowCommandProperty); }
            set { SetValue(UndoRowCommandProperty, value); }
        }
        private static void UndoRowCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ConcnEntry;
            if (control != null && e.Property == UndoRowCommandProperty)
                control.UndoRowCommand = (ICommand)e.NewValue;
        }
        public ICommand DeleteRowCommand
        {
            get { return (ICommand)GetValue(DeleteRowCommandProperty); }
            set { SetValue(DeleteRowCommandProperty, value); }
        }
        private static void DeleteRowCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ConcnEntry;
            if (control != null && e.Property == DeleteRowCommandProperty)
                control.DeleteRowCommand = (ICommand)e.NewValue;
        }

        public string TableIndex
        {
            get { return (string)GetValue(TableIndexProperty); }
            set { SetValue(TableIndexProperty, value); }
        }

        public ICommand OverwriteRowRICommand
        {
            get { return (ICommand)GetValue(OverwriteRowRICommandProperty); }
            set { SetValue(OverwriteRowRICommandProperty, value); }
        }
        private static void OverwriteRowRICommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ConcnEntry;
            if (control != null && e.Property == OverwriteRowRICommandProperty)
                control.OverwriteRowRICommand = (ICommand)e.NewValue;
        }
        /// <summary>
        /// Each new index registers a handler for "OnConcnTableAddRow" plus the index. For example,
        /// TableIndex "3" listens to "OnConcnTableAddRow3".
        /// </summary>
        private static void TableIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ConcnEntry;
            if (control != null && e.Property == TableIndexProperty)
            {
                // Calling e.NewValue.ToString() requires a non-null index.
                control.TableIndex = e.NewValue.ToString();

                Mediator.Register("OnConcnTableAddRow" + e.NewValue.ToString(), args =>
                                                            {
                                                                // Errors inside the dispatched update propagate back
                                                                // through Invoke and are swallowed by the empty
                                                                // catch, leaving the boxes unchanged. Examples are a
                                                                // non-array argument or an array with fewer than two
                                                                // elements.
                                                                try
                                                                {
                                                                    // The message argument is read as an object array:
                                                                    // the concentration text is at index 0 and the RI
                                                                    // text at index 1.
                                                                    object[] getter = args as object[];
                                                                    // The boxes are written inside Dispatcher.Invoke, so
                                                                    // the update runs on the UI thread whichever thread
                                                                    // delivers the message.
                                                                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                                                                    {
                                                                        string concn = getter[0] as string;
                                                                        string ri = getter[1] as string;
                                                                        // A null or empty element leaves its box as it is,
                                                                        // so a message can update just one of the two
                                                                        // values.
                                                                        if (!string.IsNullOrEmpty(concn))
                                                                            control.txtConcnRegValue.Text = concn;
                                                                        if (!string.IsNullOrEmpty(ri))
                                                                            control.txtRIRegValue.Text = ri;
                                                                    }));
                                                                }
                                                                catch (Exception)
                                                                {
                                                                }
                                                            });
            }
        }

        public Visibility IsDeleteButtonVisible
        {
            get { return (Visibility)GetValue(IsDeleteButtonVisibleProperty); }
            set { SetValue(IsDeleteButtonVisibleProperty, value); }
        }
        public Visibility IsUndoButtonVisible
        {
            get { return (Visibility)GetValue(IsUndoButtonVisibleProperty); }
            set { SetValue(IsUndoButtonVisibleProperty, value); }
        }

        public ConcnEntry()
        {
            InitializeComponent();

            // The event starts unsignalled, so a wait runs its full 300 ms unless a keystroke sets
            // it.
            _delayMSE = new ManualResetEvent(false);
            TBDelay = () => !_delayMSE.WaitOne(300, false);
            this.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(ConcnEntry_GotKeyboardFocus);
            _context = (ConcentrationEntry)this.DataContext;
        }

        private void ConcnEntry_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Text is selected only when focus arrives while Tab is held. Tabbing into a box
            // selects its whole value, while clicking into it does not.
            if (e.KeyboardDevice.IsKeyDown(Key.Tab))
            {
                TextBox tb = e.OriginalSource as TextBox;
                if (tb != null)
                    tb.SelectAll();
            }
        }

        private void TxtRIRegValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Only edits made while this box holds keyboard focus start a debounce. Text set
                // from code while the box lacks focus triggers nothing.
                if (textBox.IsKeyboardFocused && textBox.IsKeyboardFocusWithin)
                {
                    // Debounce step. Setting the event releases any wait still running from an
                    // earlier keystroke, so that wait reports no pause. The 20 ms sleep, on the UI
                    // thread, gives that waiter time to see the signal before Reset clears it for
                    // the new wait. A wait that started too late to see the signal is silenced by the
                    // keystroke count, shared by both boxes: only the newest keystroke's wait fires.
                    _delayMSE.Set();
                    Thread.Sleep(20);
                    _delayMSE.Reset();
                    var keystroke = ++_keystroke;
                    TBDelay.BeginInvoke((res) =>
                    {
                        // Suppose keys arrive at 0 ms and 100 ms. The second Set wakes the first
                        // wait early, so it returns false and is dropped. The counter is now 2,
                        // and only the second wait, timing out near 420 ms, passes both checks.
                        if (TBDelay.EndInvoke(res) != false && keystroke == _keystroke)
                        {
                            // This callback runs off the UI thread, so the Fire method is
                            // marshalled through the dispatcher because it reads DataContext.
                            Application.Current.Dispatcher.Invoke(new ActionToRunWhenUserStopstyping(FireRegisterValueChanged));
                        }
                    }, null);
                }
            }
        }

        /// <summary>
        /// Runs once the user pauses in the RI box. It refreshes row visibility through the data
        /// context, then broadcasts the RI value under "NewGalravioRegisterNeedsClearing". A null
        /// DataContext skips both steps.
        /// </summary>
        private void FireRegisterValueChanged()
        {
            ConcentrationEntry dataContext = (ConcentrationEntry)this.DataContext;

            if (dataContext != null)
            {
                dataContext.UpdateRowVisibility();
                Mediator.NotifyColleagues("NewGalravioRegisterNeedsClearing", dataContext.RI);
            }
        }
        /// <summary>
        /// Mirrors TxtRIRegValue_TextChanged and shares _delayMSE and _keystroke with it. A
        /// keystroke in one box therefore cancels a pending notification from the other; the two
        /// differ only in which Fire method runs.
        /// </summary>
        private void TxtCONCNRegValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                if (textBox.IsKeyboardFocused && textBox.IsKeyboardFocusWithin)
                {
                    _delayMSE.Set();
                    Thread.Sleep(20);
                    _delayMSE.Reset();
                    var keystroke = ++_keystroke;
                    TBDelay.BeginInvoke((res) =>
                    {
                        if (TBDelay.EndInvoke(res) != false && keystroke == _keystroke)
                        {
                            Application.Current.Dispatcher.Invoke(new ActionToRunWhenUserStopstyping(FireCONCNRegisterValueChanged));
                        }
                    }, null);
                }
            }
        }

        /// <summary>
        /// Broadcasts Concentration instead of RI, on the same message name as
        /// FireRegisterValueChanged.
        /// </summary>
        private void FireCONCNRegisterValueChanged()
        {
            ConcentrationEntry dataContext = (ConcentrationEntry)this.DataContext;
            if (dataContext != null)
            {
                dataContext.UpdateRowVisibility();
                Mediator.NotifyColleagues("NewGalravioRegisterNeedsClearing", dataContext.Concentration);
            }
        }

        /// <summary>
        /// This parameterless delegate hands the Fire methods to Dispatcher.Invoke.
        /// </summary>
        delegate void ActionToRunWhenUserStopstyping();
    }
}
