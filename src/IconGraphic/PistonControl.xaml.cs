/*
 * Draws a piston whose top rises in proportion to an extension value. Two bindable dependency
 * properties share one change callback, which copies the new value into the matching plain
 * property. Either plain setter stores the value in a field and calls UpdateExtension.
 * UpdateExtension hides the top and cylinder when the extension is below the zero boundary, and
 * otherwise places them by margin and height.
 */
using System.Windows;
using System.Windows.Controls;

namespace IconGraphic
{
    /// <summary>
    /// Interaction logic for PistonControl.xaml
    /// </summary>
    public partial class PistonControl : UserControl
    {
        /// <summary>
        /// Default 0.005 matches m_zeroBoundary, so the field and the property agree before any
        /// value is bound.
        /// </summary>
        public static readonly DependencyProperty ZeroBoundaryValueProperty =
            DependencyProperty.Register("ZeroBoundaryValue", typeof (double), typeof (PistonControl),
                new PropertyMetadata(0.005, ValuePropertyChanged));

        public static readonly DependencyProperty ExtensionValueProperty =
            DependencyProperty.Register("ExtensionValue", typeof (double), typeof (PistonControl),
                new PropertyMetadata(1.0, ValuePropertyChanged));

        /// <summary>
        /// m_extension starts at 1.0, as the dependency property does, so setting ExtensionValue
        /// to any other value (0.0 included) raises the change callback and redraws.
        /// </summary>
        private double m_extension = 1.0;
        private double m_zeroBoundary = 0.005;

        #region Interface

        public double ZeroBoundary
        {
            get { return m_zeroBoundary; }
            set
            {
                m_zeroBoundary = value;
                UpdateExtension();
            }
        }

        public double Extension
        {
            get { return m_extension; }
            set
            {
                m_extension = value;
                UpdateExtension();
            }
        }

        #endregion

        #region Bindable Dependancy Properties

        public double ZeroBoundaryValue
        {
            get { return (double) GetValue(ZeroBoundaryValueProperty); }
            set { SetValue(ZeroBoundaryValueProperty, value); }
        }

        public double ExtensionValue
        {
            get { return (double) GetValue(ExtensionValueProperty); }
            set { SetValue(ExtensionValueProperty, value); }
        }

        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pControl = d as PistonControl;

            if (pControl != null)
            {
                // One callback serves both properties, so e.Property picks which plain setter gets
                // the value.
                if (e.Property == ExtensionValueProperty)
                {
                    pControl.Extension = (double) e.NewValue;
                }
                else if (e.Property == ZeroBoundaryValueProperty)
                {
                    pControl.ZeroBoundary = (double) e.NewValue;
                }
            }
        }

        #endregion

        public PistonControl()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the named parts exist. ActualHeight is still 0
            // before the first layout pass, so the offset starts at 0.
            UpdateExtension();
        }

        private void UpdateExtension()
        {
            // A value equal to the boundary counts as extended. E.g. with the default 0.005, an
            // extension of 0.004 hides all three parts.
            if (Extension < ZeroBoundary)
            {
                // Hidden rather than Collapsed keeps the parts' layout space.
                TopFull.Visibility = Visibility.Hidden;
                TopPartial.Visibility = Visibility.Hidden;
                CylinderFull.Visibility = Visibility.Hidden;
            }
            else
            {
                TopFull.Visibility = Visibility.Visible;
                TopPartial.Visibility = Visibility.Visible;
                CylinderFull.Visibility = Visibility.Visible;

                // E.g. control height 100, top height 20, extension 0.5: the offset is
                // (100-20)*0.5 = 40, so the top's bottom margin is 40 and the cylinder is 40 + 10
                // = 50 high, reaching the middle of the top.
                var maxOffset = (ActualHeight - TopFull.ActualHeight)*Extension;

                var margin = TopFull.Margin;

                margin.Bottom = maxOffset;

                TopFull.Margin = margin;
                TopPartial.Margin = margin;

                CylinderFull.Height = maxOffset + (TopFull.ActualHeight/2.0);
            }
        }
    }
}
