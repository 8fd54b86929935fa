/*
 * Command that moves the single selected item one place down in the plugin list; nothing happens
 * without exactly one selection.
 */
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class MoveDownCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private static void ExecuteInternal(PluginViewModel viewModel)
        {
            if (viewModel.SelectedItemList.Count == 1)
            {   
                var selectedItem = viewModel.SelectedItemList[0];
                var index = viewModel.ItemList.IndexOf(selectedItem);

                // Example: with 3 items and the second one selected, index 1 is below 2, so the
                // item moves to index 2; the last item stays where it is.
                if (index < viewModel.ItemList.Count - 1)
                {
                    viewModel.ItemList.Move(index, index + 1);
                }
            }
        }
    }
}
