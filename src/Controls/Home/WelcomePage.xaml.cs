/*
 * Home page user control whose code-behind turns each wheel event on a scroll viewer into a
 * one-line scroll, up or down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Scage.Controls.Home
{
    /// <summary>
    /// Logique d'interaction pour WelcomePage.xaml
    /// </summary>
    public partial class WelcomePage : UserControl
    {
        public WelcomePage()
        {
            InitializeComponent();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = sender as ScrollViewer;
            if (e.Delta > 0)
            {
                scv.LineUp();
            }
                
            else
            {
                scv.LineDown();
            }

            // Marking the preview event handled keeps the scroll viewer's own wheel scrolling from
            // also running.
            e.Handled = true;
        }
    }
}
