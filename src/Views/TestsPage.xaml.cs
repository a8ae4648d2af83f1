using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Views
{
    /// <summary>
    /// The Tests tab. Each self test's prompt carries the test in its Tag: its left button reads
    /// the test's registers from the unit, its right button runs the test.
    /// </summary>
    public partial class TestsPage : Page
    {
        public TestsPage()
        {
            InitializeComponent();
        }

        private void ReadDiagTest(object sender, RoutedEventArgs e)
        {
            Execute(((PumpInformationViewModel)DataContext).ReadDiagTestCommand, ((FrameworkElement)sender).Tag);
        }

        private void RunDiagTest(object sender, RoutedEventArgs e)
        {
            Execute(((PumpInformationViewModel)DataContext).RunDiagTestCommand, ((FrameworkElement)sender).Tag);
        }

        private static void Execute(ICommand command, object test)
        {
            if (command.CanExecute(test))
                command.Execute(test);
        }
    }
}
