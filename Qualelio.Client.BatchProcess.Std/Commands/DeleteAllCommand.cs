/*
 * Clears the whole publish item list after the user confirms. Only a Yes answer to the
 * confirmation dialog has any effect. When the target path is configured to be built
 * automatically, the root destination folder on the shared path service and the view model's
 * TargetPath are reset as well, so the next list starts with no destination.
 */
using System.Windows;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class DeleteAllCommand : BaseCommand
    {
        private readonly IMsgDialogService _msgDialogService;
        private readonly ICfgService _cfgService;
        private readonly IDestPathService _destinationPathService;

        public DeleteAllCommand(IMsgDialogService msgDialogService,
            ICfgService cfgService,
            IDestPathService destinationPathService)
        {
            _msgDialogService = msgDialogService;
            _cfgService = cfgService;
            _destinationPathService = destinationPathService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            var result = _msgDialogService.ShowMsgConfStd("publish.delete.all");

            if (result == MessageBoxResult.Yes)
            {
                viewModel.ItemList.Clear();

                if (_cfgService.IsTargetPathAutoConstructed())
                {
                    // Both values are reset together so the service and the displayed path stay
                    // consistent; a manually chosen path is kept.
                    _destinationPathService.RootDestFolder = null;
                    viewModel.TargetPath = string.Empty;
                }
            }
        }
    }
}
