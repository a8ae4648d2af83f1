using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALRAVIO.Log;

namespace GALRAVIO.Views
{
    /// <summary>
    /// Interaction logic for RegisterEntry.xaml
    /// </summary>
    public partial class RegisterEntry : UserControl
    {
        public class WaveformChangedEventArgs : RoutedEventArgs
        {
            public bool waveform_checked { get; set; }
            public short register_cntrlr_id { get; set; }
            public int register_index { get; set; }
            public RegisterEntry originatingControl { get; set; }

            public WaveformChangedEventArgs(RoutedEvent evt, object source)
                : base(evt, source) { }
        }

        /// <summary>
        /// Bubble routing lets one handler on a parent panel receive WaveformChanged from every
        /// RegisterEntry inside it; handlers receive the base RoutedEventArgs and must cast to
        /// WaveformChangedEventArgs.
        /// </summary>
        public event RoutedEventHandler WaveformChanged
        {
            add { AddHandler(WaveformChangedEvent, value); }
            remove { RemoveHandler(WaveformChangedEvent, value); }
        }

        private void RaiseWaveformChangedEvent(bool isChecked)
        {
            // The event carries this control's identifiers so a handler further up the tree can
            // tell which register to plot or remove without walking back to the sender.
            WaveformChangedEventArgs newEvent = new WaveformChangedEventArgs(WaveformChangedEvent, this);
            newEvent.register_cntrlr_id = this.Register_Cntrlr_Id;
            newEvent.register_index = this.Register_Id;
            newEvent.waveform_checked = isChecked;
            newEvent.originatingControl = this;       
            RaiseEvent(newEvent);
        }

        /// <summary>
        /// RegisterWaveformChanged Event
        /// </summary>
        public static readonly RoutedEvent WaveformChangedEvent =
                EventManager.RegisterRoutedEvent
                ("WaveformChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(RegisterEntry));

        #region Properties

        /// <summary>
        /// Gets or sets the width of the register value box.
        /// </summary>
        public int RegValueBoxWidth
        {
            get { return (int)GetValue(RegValueBoxWidthProperty); }
            set { SetValue(RegValueBoxWidthProperty, value); }
        }

        /// <summary>
        /// Workaround to set this.RegValueBoxWidth somewhere in code
        /// </summary>
        public static readonly DependencyProperty RegValueBoxWidthProperty =
            DependencyProperty.Register("RegValueBoxWidth", typeof(int), typeof(RegisterEntry),
            new PropertyMetadata(70, new PropertyChangedCallback(RegValueBoxWidthPropertyChanged)));

        /// <summary>
        ///  callback event when RegValueBoxWidth value has changed
        /// </summary>
        private static void RegValueBoxWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback only checks the sender type and property; the width change itself is
            // not applied to any child box here.
            if (d is RegisterEntry)
            {
                if (e.Property == RegisterEntry.RegValueBoxWidthProperty) { } //property
            }
        }


        /// <summary>
        /// Gets or sets the width of the value box.
        /// </summary>
        public int CmbValueBoxWidth
        {
            get { return (int)GetValue(CmbValueBoxWidthProperty); }
            set { SetValue(CmbValueBoxWidthProperty, value); }
        }

        /// <summary>
        /// Workaround to set this.cmbValueBoxWidth somewhere in code
        /// </summary>
        public static readonly DependencyProperty CmbValueBoxWidthProperty =
            DependencyProperty.Register("CmbValueBoxWidth", typeof(int), typeof(RegisterEntry),
            new PropertyMetadata(70, new PropertyChangedCallback(CmbValueBoxWidthPropertyChanged)));

        /// <summary>
        ///  callback event when CmbValueBoxWidth value has changed
        /// </summary>
        private static void CmbValueBoxWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RegisterEntry)
            {
                if (e.Property == RegisterEntry.CmbValueBoxWidthProperty) { } //property
        }
        }

        /// <summary>
        /// Register_Id and Register_Cntrlr_Id are plain properties, not dependency properties, so
        /// they cannot be bound and must be set before the plot event is raised.
        /// </summary>
        public int Register_Id { get; set; }
        public short Register_Cntrlr_Id { get; set; }
        #endregion Properties

        #region constructors

        public RegisterEntry()
        {
            InitializeComponent();
            this.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(RegisterEntry_GotKeyboardFocus);
    }

        void RegisterEntry_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // If the user navigated to this register using the tab key, 
            // select the text -- this makes it easier to edit registers
            // when tabbing through them.
            if (e.KeyboardDevice.IsKeyDown(Key.Tab))
            {
                // OriginalSource is the inner element that took focus; a ComboBox or label focus
                // yields null here and nothing is selected.
                TextBox textBox = e.OriginalSource as TextBox;
                if (textBox != null)
                {
                    textBox.SelectAll();
                }
            }
        }
            #endregion constructors

        #region Routed Events

        private void checked_plot_handler(object sender, RoutedEventArgs e)
        {
            RaiseWaveformChangedEvent(true);  //send checked true
        }

        private void unchecked_plot_handler(object sender, RoutedEventArgs e)
        {
            RaiseWaveformChangedEvent(false);  //send checked false
        }

        private void cmbRegValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cmb = (ComboBox)sender;
                // The cast assumes ItemsSource is a List of ComboBoxPairs; any other source or a
                // null one throws and is swallowed below, leaving the tooltip unchanged. Lists of
                // three or fewer items never get a tooltip.
                if (((List<Models.ComboBoxPairs>)cmb.ItemsSource).Count > 3) //ensure we have a combo with a list (not just three rows when empty)
                {
                    Models.ComboBoxPairs selectedCbo = (Models.ComboBoxPairs)cmb.SelectedItem;
                    if (selectedCbo != null)
                    {
                        if (Logging.IfLogging()) Logging.Info("cmbRegValue_SelectionChanged() " + selectedCbo.MKey.ToString());
                        // MKey is shown as the tooltip so the operator sees the description of the
                        // chosen option.
                        cmb.ToolTip = selectedCbo.MKey.ToString();  //displays tooltip with message description
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void PreviewText(object sender, TextCompositionEventArgs e)
        {
            uint result;
            // Text arrives one composition at a time, so a typed minus sign, decimal point or
            // letter fails to parse and is blocked. Pasted text does not pass through this check.
            if (uint.TryParse(e.Text, out result))
            {
                // Leaving Handled false lets the digit reach the TextBox; setting it true swallows
                // the keystroke.
                e.Handled = false;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// turn background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateColorOnChange(object sender, TextChangedEventArgs e)
        {
            // The highlight is set on every text change, including changes made from code, and
            // nothing in this control clears it.
            txtRegValue.Background = System.Windows.Media.Brushes.LightCyan;
        }

        #endregion

        #region MouseBox Handlers

        private void UserControl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void UserControl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion
    }
}
