/*
 * Code-behind for a control whose ScrollViewer wheel handler moves one line per wheel event
 * instead of the default scroll.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Scage.Controls.Shared;

namespace Scage.Controls.Project
{
    /// <summary>
    /// Interaction logic for CaseManager.xaml
    /// </summary>
    public partial class CaseManager : UserControl
    {
        public CaseManager()
        {
            InitializeComponent();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scroll = sender as ScrollViewer;
            // A positive Delta scrolls up; zero or negative scrolls down.
            if (e.Delta > 0)
            {
                scroll.LineUp();
            }
            else
            {
                scroll.LineDown();
            }
            // Handling the preview event suppresses the default wheel scroll.
            e.Handled = true;
        }

    }
}
