/*
 * Debounces typing in a register value text box so the mediator hears only after the user pauses.
 * Each focused text change pulses a shared reset event to end the previous 300 ms wait early,
 * bumps a keystroke count and starts a new wait off the UI thread; a timed-out wait for the newest
 * keystroke sends the DataContext via the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GALRAVIO.Models;
using System.Threading;


namespace GALRAVIO.Views
{
    public partial class ConcnCoeffsEntry2 : UserControl
    {
        ManualResetEvent _delayMSE;
        Func<bool> TBDelay;
        volatile int _keystroke;
        public ConcnCoeffsEntry2()
        {
            InitializeComponent();
            _delayMSE = new ManualResetEvent(false);
            TBDelay = () =>
            {
                // True only when 300 ms pass with no signal, meaning no newer keystroke cut this
                // wait short.
                return !_delayMSE.WaitOne(300, false);
            };
            GotKeyboardFocus += ConcnCoeffsEntry2_GotKeyboardFocus;
        }

        void ConcnCoeffsEntry2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only arrival by Tab selects all the text, so focusing with a mouse click leaves the
            // caret where it lands.
            if (e.KeyboardDevice.IsKeyDown(Key.Tab))
            {
                TextBox txtBox = e.OriginalSource as TextBox;
                if (txtBox != null) txtBox.SelectAll();
            }
        }

        void TxtRegValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box!=null && box.IsKeyboardFocused && box.IsKeyboardFocusWithin)
            {
                _delayMSE.Set();
                // The short sleep keeps the event signaled long enough for pending waits to wake
                // and return false before it is reset.
                Thread.Sleep(20);
                _delayMSE.Reset();
                // A wait that started too late to see the signal is silenced by the keystroke
                // count: only the wait of the newest keystroke fires.
                var keystroke = ++_keystroke;
                TBDelay.BeginInvoke(res =>
                {
                    if (TBDelay.EndInvoke(res) && keystroke == _keystroke)
                    {
                        Application.Current.Dispatcher.Invoke(new ActionToRunWhenUserStopstyping(FireRegisterValueChanged));
                    }
                }, null);
            }
        }

        delegate void ActionToRunWhenUserStopstyping();

        void FireRegisterValueChanged()
        {
            Helpers.Mediator.NotifyColleagues("NewGalravioRegisterNeedsClearing", DataContext);
        }
    }
}
