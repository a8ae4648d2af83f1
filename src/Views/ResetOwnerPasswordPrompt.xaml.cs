/*
 * Code-behind that only loads the control's markup, which defines all of its content.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALRAVIO.Views
{
    public partial class ResetOwnerPasswordPrompt : UserControl
    {
        public ResetOwnerPasswordPrompt()
        {
            InitializeComponent();
        }
    }
}
