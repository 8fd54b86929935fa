/*
 * Clears the selection of every sheet under each currently selected item of the plugin view model.
 * Items whose sheet list is still null, for example rows never initialized by
 * InitSheetListCommand, are skipped, so only sheet lists that already exist are changed.
 */
using System.Collections.ObjectModel;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class DeselectAllSheetListCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            foreach (var item in viewModel.SelectedItemList)
            {
                if (item.SheetList != null)
                {
                    DeSelectSheetList(item.SheetList);
                }
            }
        }

        private void DeSelectSheetList(ObservableCollection<SheetViewModel> sheetList)
        {
            foreach (var sheet in sheetList)
            {
                sheet.IsSelected = false;
            }
        }
    }
}
