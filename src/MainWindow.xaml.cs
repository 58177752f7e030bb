using System.Windows;
using CommonServiceLocator;
using ViewModels.ViewModel;

namespace Scage
{
    /// <summary>
    /// The main window: its tabs show the main view model's children.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<MainViewModel>();
        }
    }
}
