/*
 * Loads the grid's markup and supplies a handler that filters typed text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static GALRAVIO.Helpers.Utility;

namespace GALRAVIO.Views
{
    public partial class SystemStateGridComponent : UserControl
    {

        /// <summary>
        /// Marking the event handled rejects the typed text; only the new fragment e.Text is
        /// validated, not the box's full contents.
        /// </summary>
        private void FloatsOnly(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !TextBoxDoubleValidator.IsValid(e.Text);
        }
        public SystemStateGridComponent()
        {
            this.InitializeComponent();
        }
    }
}
