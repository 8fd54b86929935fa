/*
 * Code-behind of a WPF window over the PluginViewModel in DataContext. On load it runs the
 * localized-text command, then the data command, and shows or collapses the revision and status
 * columns from the view model's flags. On closing it hands the close arguments to the view model,
 * and on each grid selection change it rebuilds SelectedItemList from the grid's selected
 * LibraryItemViewModel rows.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode.Views
{
    public partial class PluginView : Window
    {
        public PluginView()
        {
            InitializeComponent();
        }

        private PluginViewModel ViewModel => (PluginViewModel)DataContext;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitLocalizedTextCommand.Execute(ViewModel);
            // The data command is given both the window and the view model, packed in an object
            // array in that order.
            ViewModel.InitDataCommand.Execute(new object[] { this, ViewModel });
            // The flags are read once, when this handler runs and after the data command, so the
            // columns follow the flags as that command left them. Collapsed takes no room in the
            // grid's layout.
            RevisionColumn.Visibility = ViewModel.IsRevisionFieldEnabled ? Visibility.Visible : Visibility.Collapsed;
            StatusColumn.Visibility = ViewModel.IsStatusFieldEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            ViewModel.ProcessWindowClosingCommand.Execute(e);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list is rebuilt from the grid's whole current selection, not from the added and
            // removed items in e. Rows that are not LibraryItemViewModel are skipped.
            ViewModel.SelectedItemList.Clear();
            foreach (var item in ItemGrid.SelectedItems.OfType<LibraryItemViewModel>())
            {
                ViewModel.SelectedItemList.Add(item);
            }
        }
    }
}
