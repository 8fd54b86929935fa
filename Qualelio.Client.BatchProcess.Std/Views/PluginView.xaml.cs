/*
 * Code-behind of a WPF window over the PluginViewModel in DataContext. On load it runs the
 * localized-text command, then the data command with the window and view model, and on closing it
 * hands the close arguments to the view model. Grid selection changes rebuild SelectedItemList
 * from the selected LibraryItemViewModel rows. Expanding a Telerik grid row runs the view model's
 * sheet-list command for that row.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Telerik.Windows.Controls.GridView;

namespace Qualelio.Client.BatchProcess.Std.Views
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
            ViewModel.InitDataCommand.Execute(new object[] { this, ViewModel });
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            ViewModel.ProcessWindowClosingCommand.Execute(e);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list is rebuilt from the grid's whole current selection, not from the added and
            // removed items in e. Rows of any other type are skipped.
            ViewModel.SelectedItemList.Clear();
            foreach (var item in ItemGrid.SelectedItems.OfType<LibraryItemViewModel>())
            {
                ViewModel.SelectedItemList.Add(item);
            }
        }

        private void OnRowIsExpandedChanged(object sender, RowEventArgs e)
        {
            // The command runs only when the row has just been expanded, never on collapse.
            // Collapsing a row and expanding it again runs it again. The cast throws if the row is
            // not a GridViewRow.
            if (((GridViewRow)e.Row).IsExpanded)
            {
                ViewModel.InitSheetListCommand.Execute(e);
            }
        }
    }
}
