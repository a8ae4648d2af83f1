using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GALRAVIO.Models;

namespace GALRAVIO.Views
{
	/// <summary>
	/// Interaction logic for ConcnCoeffsEntry.xaml
	/// </summary>
	public partial class ConcnCoeffsEntry : UserControl
	{
		GalravioRegister _context;

		public ConcnCoeffsEntry()
		{
			this.InitializeComponent();
			this.DataContextChanged += ConcnCoeffsEntry_DataContextChanged;
		}

		void ConcnCoeffsEntry_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A DataContext that is not an GalravioRegister throws here. A null DataContext leaves
			// _context null.
			_context = (GalravioRegister)DataContext;
		}

		public void ChangeRegType(GuiType gt)
		{
			// This does nothing until a register is set as DataContext.
			if (_context != null) _context.EntryType = gt;
		}
		private void TxtDisplayRegValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Marking the event handled stops it from routing further up the tree.
			e.Handled = true;

		}

	}
}
