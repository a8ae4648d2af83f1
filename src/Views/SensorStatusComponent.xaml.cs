using System.Windows.Controls;
using GALRAVIO.Helpers.Utility;
using GALRAVIO.View;

namespace GALRAVIO.Views
{
    public partial class SensorStatusComponent : UserControl
    {
        /// <summary>
        /// Only builds the XAML layout; the control adds no logic of its own.
        /// </summary>
        public SensorStatusComponent()
        {
            InitializeComponent();
        }
    }
}
