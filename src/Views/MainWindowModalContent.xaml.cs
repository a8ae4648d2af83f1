using System.Windows.Controls;

namespace GALRAVIO.Views
{
    /// <summary>
    /// The main window's modal prompt (ctrlModalContent). Its ModalContentControl holds the
    /// "PasswordEnter" box that MainWindow focuses on the "PasswordEnter" message.
    /// </summary>
    public partial class MainWindowModalContent : UserControl
    {
        public MainWindowModalContent()
        {
            InitializeComponent();
        }
    }
}
