/*
 * Modal WPF window that keeps its view model's current case and phase list up to date while it is
 * open. The constructor subscribes to two messenger messages, both of which call Refresh. The
 * window closes through the private Close(bool), which unregisters from the messenger and then
 * sets DialogResult. Because WPF only accepts a DialogResult on a window shown with ShowDialog,
 * the window must be opened that way.
 */
using CommonServiceLocator;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using ViewModels.Messages;
using ViewModels.ViewModel;

namespace Scage.Controls.KReaOpeningWizard {
    /// <summary>
    /// Logique d'interaction pour KReaProjectCreationWizard.xaml
    /// </summary>
    public partial class KReaProjectCreationWizard : Window {

        public KReaProjectCreationWizard() {
            this.InitializeComponent();

            IMessenger messenger = ServiceLocator.Current.GetInstance<IMessenger>();
            // The handler gets the window as r, so the lambda captures nothing; the registration
            // stays in place until UnregisterAll is called for this window.
            messenger.Register<KReaProjectCreationWizard, RefreshMessage>(this, (r, m) => {
                r.Refresh();
            });
            messenger.Register<KReaProjectCreationWizard, PhaseSourceChangedMessage>(this, (r, m) => {
                r.Refresh();
            });
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Runs once, because it detaches itself first. The view model is disposed only when it
        /// implements IDisposable, and the messenger is unregistered in that same case.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e) {
            Unloaded -= OnUnloaded;

            if(DataContext is IDisposable disposableViewModel) {
                disposableViewModel.Dispose();

                IMessenger messenger = ServiceLocator.Current.GetInstance<IMessenger>();
                messenger.UnregisterAll(this);
            }
        }

        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e) {
            // The close command reports false to the caller that opened the dialog, while
            // Next_Click reports true.
            Close(false);
        }

        /// <summary>
        /// Does nothing unless the DataContext is an IMainViewModel. A case or phase list that is
        /// not there yet is skipped.
        /// </summary>
        private void Refresh()
        {
            if (DataContext != null)
            {
                IMainViewModel viewmodel = DataContext as IMainViewModel;
                if (viewmodel is not null)
                {
                    viewmodel.ProjectViewModel.CaseManagerViewModel.CurrentCase?.Refresh();
                    viewmodel.PhasesEnvelopesViewModel.PhasesViewModel?.Refresh();
                }
            }            
        }

        private void Next_Click(object sender, RoutedEventArgs e) {
            Close(true);
        }

        /// <summary>
        /// Unregistering comes first, so a message that arrives while the window is closing cannot
        /// call Refresh. The assigned DialogResult becomes the return value of ShowDialog.
        /// </summary>
        private void Close(bool dialogResult) {
            IMessenger messenger = ServiceLocator.Current.GetInstance<IMessenger>();
            messenger.UnregisterAll(this);
            DialogResult = dialogResult;
            Close();
        }
    }
}
