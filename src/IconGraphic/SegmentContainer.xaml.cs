/*
 * Animates its children as frames, showing one at a time. XAML content goes into LayoutRoot's
 * children through the read-only Children property. IsActiveBinding, Loaded and Unloaded switch a
 * 50 ms DispatcherTimer on or off through IsActive. Each tick advances the index with wrap-around,
 * and ShowAtIndex shows that child and collapses the rest. Stopping resets to the first child,
 * which is left hidden.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace IconGraphic
{
    /// <summary>
    /// Interaction logic for SegmentContainer.xaml
    /// </summary>
    [ContentProperty("Children")]
    public partial class SegmentContainer : UserControl
    {
        /// <summary>
        /// Registered read-only, so only this class can set it through the key; readers go through
        /// ChildrenProperty.DependencyProperty.
        /// </summary>
        public static readonly DependencyPropertyKey ChildrenProperty =
            DependencyProperty.RegisterReadOnly("Children", typeof (UIElementCollection), typeof (SegmentContainer),
                new PropertyMetadata());

        public static readonly DependencyProperty IsActiveBindingProperty =
            DependencyProperty.Register("IsActiveBinding", typeof (bool), typeof (SegmentContainer),
                new PropertyMetadata(false, ValuePropertyChanged));
        /// <summary>
        /// Milliseconds between frames.
        /// </summary>
        private readonly int AnimationTiming = 50;

        private DispatcherTimer m_ActiveTimer;
        /// <summary>
        /// Index of the child currently shown; it is reset to 0 when the timer stops.
        /// </summary>
        private int m_currentIndex;

        public SegmentContainer()
        {
            InitializeComponent();
            Children = LayoutRoot.Children;
            // The timer runs only while the control is in the visual tree.
            Unloaded += (s, e) => IsActive = false;
            // Restarts from the bound value after a reload, because Unloaded changed only IsActive
            // and left IsActiveBinding as it was.
            Loaded += (s, e) => IsActive = IsActiveBinding;
        }

        public bool IsActiveBinding
        {
            get { return (bool) GetValue(IsActiveBindingProperty); }
            set { SetValue(IsActiveBindingProperty, value); }
        }

        public bool IsActive
        {
            // False until the first activation creates the timer.
            get { return (m_ActiveTimer != null) && m_ActiveTimer.IsEnabled; }
            set { SetTimerActivation(value); }
        }

        public UIElementCollection Children
        {
            get { return (UIElementCollection) GetValue(ChildrenProperty.DependencyProperty); }
            private set { SetValue(ChildrenProperty, value); }
        }

        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var segment = d as SegmentContainer;

            if (segment != null)
            {
                if (e.Property == IsActiveBindingProperty)
                {
                    // Takes effect at once, even before Loaded.
                    segment.IsActive = (bool) e.NewValue;
                }
            }
        }

        private void SetTimerActivation(bool on)
        {
            // Acts only on a real change. Because of this check, the stop branch runs only while
            // the timer is enabled, so m_ActiveTimer is never null there.
            if (IsActive != on)
            {
                if (on)
                {
                    // Created once and reused on later starts.
                    if (m_ActiveTimer == null)
                    {
                        m_ActiveTimer = new DispatcherTimer();
                        m_ActiveTimer.Interval = TimeSpan.FromMilliseconds(AnimationTiming);
                        m_ActiveTimer.Tick += SegmentTimerHandler;
                    }

                    m_ActiveTimer.Start();
                }
                else
                {
                    m_ActiveTimer.Stop();
                    m_currentIndex = 0;
                    // The timer is already stopped, so ShowAtIndex sees IsActive as false, hides
                    // child 0 and collapses the others.
                    ShowAtIndex(m_currentIndex);
                }
            }
        }

        private void SegmentTimerHandler(object s, EventArgs args)
        {
            // Queues the step on the dispatcher instead of running it inside the tick.
            Dispatcher.BeginInvoke(
                (Action)(() =>
                             {
                                 if (Children.Count > 0)
                                 {
                                     // E.g. with three children and index 2, the index becomes 3,
                                     // wraps to 0, and child 0 is shown. The first tick after a
                                     // start moves from 0 to 1. With no children nothing changes.
                                     m_currentIndex++;
                                     if (m_currentIndex >= Children.Count) // go to zero if we have gone passed the last element
                                     {
                                         m_currentIndex = 0;
                                     }

                                     ShowAtIndex(m_currentIndex);
                                 }
                             }));
        }

        private void ShowAtIndex(int which)
        {
            for (var cnt = 0; cnt < Children.Count; cnt++)
            {
                var child = Children[cnt];
                if (cnt == which)
                {
                    // Hidden keeps the frame's space while inactive; Collapsed children take none.
                    if (IsActive)
                        child.Visibility = Visibility.Visible;
                    else
                        child.Visibility = Visibility.Hidden;
                }
                else
                {
                    child.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
