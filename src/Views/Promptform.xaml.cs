/*
 * A WPF user control that shows a main heading, three prompt lines and two buttons, each of whose
 * text can be set either through plain properties that write straight to the named elements or
 * through registered dependency properties that accept bindings. Each dependency property's change
 * callback copies the new value into the matching plain property, so a bound value reaches the
 * screen, but setting a plain property never updates the dependency property. The cancel click
 * handler raises the bubbling TestIt routed event and then the CancelClick CLR event, while
 * RaiseAddClickEvent raises TestIt and then AddClick.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace GALRAVIO.Views
{
    [DefaultBindingProperty("UserWarningPrompt")]
    public partial class UserPrompt : UserControl

    {
        /// <summary>
        /// Reads and writes txbMain.Text directly with no dependency property behind it, so a
        /// binding cannot target it; UserPromptMainLabel reaches the screen through this setter.
        /// </summary>
        public string MainLabel
        {
            get { return txbMain.Text; }
            set { txbMain.Text = value; }
        }

        /// <summary>
        /// TextLabel1 to TextLabel3 follow the same pattern for txbPrompt1 to txbPrompt3.
        /// </summary>
        public string TextLabel1
        {
            get { return txbPrompt1.Text; }
            set { txbPrompt1.Text = value; }
        }

        public string TextLabel2
        {
            get { return txbPrompt2.Text; }
            set { txbPrompt2.Text = value; }
        }

        public string TextLabel3
        {
            get { return txbPrompt3.Text; }
            set { txbPrompt3.Text = value; }
        }

        /// <summary>
        /// The explicit string cast throws InvalidCastException if btnCancel.Content holds a
        /// non-string object; a null Content reads as null.
        /// </summary>
        public string LeftButtonLabel
        {
            get { return (string)btnCancel.Content; }
            set { btnCancel.Content = value; }
        }

        /// <summary>
        /// Same pattern for btnOk, the right-hand button.
        /// </summary>
        public string RightButtonLabel
        {
            get { return (string)btnOk.Content; }
            set { btnOk.Content = value; }
        }

        #region dependancy properties
        /// <summary>
        /// Registered under the name "LeftButtonBind"; a string set or bound here labels the left
        /// button.
        /// </summary>
        public static readonly DependencyProperty ButtonTest = DependencyProperty.Register("LeftButtonBind", typeof(string), typeof(UserPrompt),
                            new PropertyMetadata(null, ButtonTestPropertyChanged));

        /// <summary>
        /// Bubbling event, so handlers on any ancestor element also receive it after the control
        /// raises it.
        /// </summary>
        public static readonly RoutedEvent PreviewArtistLinkClickedEvent =
            EventManager.RegisterRoutedEvent(
            "PreviewArtistLinkClicked",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(UserPrompt));

        /// <summary>
        /// The wrapper's name differs from the event's registered name; adding a handler here
        /// subscribes it to PreviewArtistLinkClickedEvent.
        /// </summary>
        public event RoutedEventHandler PreviewAlbumLinkClicked
        {
            add { AddHandler(PreviewArtistLinkClickedEvent, value); }
            remove { RemoveHandler(PreviewArtistLinkClickedEvent, value); }
        }
        /// <summary>
        /// Builds fresh args for PreviewArtistLinkClickedEvent instead of forwarding e, so sender
        /// and e are ignored.
        /// </summary>
        void RaisePreviewArtistLinkClickedEvent(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(UserPrompt.PreviewArtistLinkClickedEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// The setter only replaces the btnCancel field and does not put the new button into the
        /// visual tree, so later label changes act on the assigned object, not necessarily the
        /// displayed one.
        /// </summary>
        public Button LeftButton
        {
            get { return btnCancel; }
            set { btnCancel = value; }
        }

        /// <summary>
        /// Both this property and LeftButtonText write the left button's content, so whichever of
        /// them changed last decides the label.
        /// </summary>
        public string LeftButtonBind
        {
            get { return (string)GetValue(ButtonTest); }
            set { SetValue(ButtonTest, value); }
        }


        /// <summary>
        /// Runs only when the value actually changes; with a null default the button keeps its
        /// markup content until a value is set.
        /// </summary>
        private static void ButtonTestPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.LeftButtonLabel = (string)e.NewValue;
            }
        }


        /// <summary>
        /// Bindings and styles call SetValue directly and skip this wrapper, so any work on change
        /// must stay in the registered callback, not here.
        /// </summary>
        public string UserPromptMainLabel
        {
            get { return (string)GetValue(UserPromptMainLabelProperty); }
            set { SetValue(UserPromptMainLabelProperty, value); }
        }

        public string UserPromptTextLabel1
        {
            get { return (string)GetValue(UserPromptTextLabel1Property); }
            set { SetValue(UserPromptTextLabel1Property, value); }
        }

        public string UserPromptTextLabel2
        {
            get { return (string)GetValue(UserPromptTextLabel2Property); }
            set { SetValue(UserPromptTextLabel2Property, value); }
        }

        public string UserPromptTextLabel3
        {
            get { return (string)GetValue(UserPromptTextLabel3Property); }
            set { SetValue(UserPromptTextLabel3Property, value); }
        }

        public string LeftButtonText
        {
            get { return (string)GetValue(LeftButtonTextProperty); }
            set { SetValue(LeftButtonTextProperty, value); }
        }

        public string RightButtonText
        {
            get { return (string)GetValue(RightButtonTextProperty); }
            set { SetValue(RightButtonTextProperty, value); }
        }

        /// <summary>
        /// Because the default is string.Empty, a first assignment of "" fires nothing and the
        /// markup text stays, whereas assigning "Warning" changes the value and writes "Warning" to
        /// txbMain.
        /// </summary>
        private static void UserPromptMainLabelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.MainLabel = (string)e.NewValue;
            }
        }

        private static void UserPromptTextLabel1PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.TextLabel1 = (string)e.NewValue;
            }
        }

        private static void UserPromptTextLabel2PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.TextLabel2 = (string)e.NewValue;
            }
        }

        private static void UserPromptTextLabel3PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.TextLabel3 = (string)e.NewValue;
            }
        }

        private static void LeftButtonTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.LeftButtonLabel = (string)e.NewValue;
            }
        }

        private static void RightButtonTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as UserPrompt;
            if (p != null)
            {
                p.RightButtonLabel = (string)e.NewValue;
            }
        }


        /// <summary>
        /// Declares a string.Empty default and the change callback; a null value would reach the
        /// callback as null and be written as the text.
        /// </summary>
        public static readonly DependencyProperty UserPromptMainLabelProperty = DependencyProperty.Register("UserPromptMainLabel", typeof(string), typeof(UserPrompt),
                            new PropertyMetadata(string.Empty, UserPromptMainLabelPropertyChanged));

        public static readonly DependencyProperty UserPromptTextLabel1Property = DependencyProperty.Register("UserPromptTextLabel1", typeof(string), typeof(UserPrompt),
                            new PropertyMetadata(string.Empty, UserPromptTextLabel1PropertyChanged));

        public static readonly DependencyProperty UserPromptTextLabel2Property = DependencyProperty.Register("UserPromptTextLabel2", typeof(string), typeof(UserPrompt),
                            new PropertyMetadata(string.Empty, UserPromptTextLabel2PropertyChanged));

        public static readonly DependencyProperty UserPromptTextLabel3Property = DependencyProperty.Register("UserPromptTextLabel3", typeof(string), typeof(UserPrompt),
                            new PropertyMetadata(string.Empty, UserPromptTextLabel3PropertyChanged));

        public static readonly DependencyProperty LeftButtonTextProperty = DependencyProperty.Register("LeftButtonText", typeof(string), typeof(UserPrompt),
                            new PropertyMetadata(string.Empty, LeftButtonTextPropertyChanged));

        public static readonly DependencyProperty RightButtonTextProperty = DependencyProperty.Register("RightButtonText", typeof(string), typeof(UserPrompt),
                   new PropertyMetadata(string.Empty, RightButtonTextPropertyChanged));
        #endregion


        /// <summary>
        /// InitializeComponent must run before any label property is used, because the named
        /// elements are null until the markup is loaded; registered defaults do not trigger
        /// callbacks, so nothing touches them earlier.
        /// </summary>
        public UserPrompt()
        {
            this.InitializeComponent();
        }

        private void OnUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Trace.WriteLine("");
            Trace.Flush();
        }

        /// <summary>
        /// A plain CLR event, so only direct subscribers on this instance receive it and it does
        /// not route through the element tree.
        /// </summary>
        public event RoutedEventHandler CancelClick;

        public static readonly RoutedEvent TestItEvent =
           EventManager.RegisterRoutedEvent("TestIt", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserPrompt));

        /// <summary>
        /// Attached properties holding a RoutedEventHandler, registered without metadata, so their
        /// default value is null.
        /// </summary>
        public static readonly DependencyProperty TestClickProperty = DependencyProperty.RegisterAttached("TestIt", typeof(RoutedEventHandler), typeof(UserPrompt));
        public static readonly DependencyProperty OKClickProperty = DependencyProperty.RegisterAttached("OkClick", typeof(RoutedEventHandler), typeof(UserPrompt));
        public event RoutedEventHandler TestIt
        {
            add { AddHandler(TestItEvent, value); }
            remove { RemoveHandler(TestItEvent, value); }
        }

        /// <summary>
        /// Leaving Handled false lets the original click keep bubbling to ancestors; TestIt is
        /// raised before CancelClick, whose handlers get this control as sender and the original
        /// event args.
        /// </summary>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            e.Handled = false;
            RaiseEvent(new RoutedEventArgs(TestItEvent));

            if (CancelClick != null)
            {
                CancelClick(this, e);
            }
        }

        /// <summary>
        /// Bubbling event, subscribed through the AddClick wrapper below.
        /// </summary>
        public static readonly RoutedEvent AddClickEvent =
                   EventManager.RegisterRoutedEvent("AddClick", RoutingStrategy.Bubble,
                      typeof(RoutedEventHandler), typeof(UserPrompt));

        public event RoutedEventHandler AddClick
        {
            add { AddHandler(AddClickEvent, value); }
            remove { RemoveHandler(AddClickEvent, value); }
        }

        /// <summary>
        /// TestIt is raised first, so a TestIt listener fires both for this call and for the cancel
        /// click.
        /// </summary>
        private void RaiseAddClickEvent()
        {
            RaiseEvent(new RoutedEventArgs(UserPrompt.TestItEvent));
            RaiseEvent(new RoutedEventArgs(UserPrompt.AddClickEvent));
        }
    }
}
