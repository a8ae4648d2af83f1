/*
 * Code-behind that only loads the control's markup, which defines all of its content.
 */
using System.Windows.Controls;
using static GALRAVIO.Helpers.Utility;

namespace GALRAVIO.Views
{
    public partial class SensorStatusComponent : UserControl
    {
        public SensorStatusComponent()
        {
            InitializeComponent();
        }
    }
}
