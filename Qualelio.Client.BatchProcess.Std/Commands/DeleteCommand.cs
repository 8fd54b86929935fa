/*
 * Deletes the selected items from the publish list after the user confirms. Execute accepts only a
 * PluginViewModel, and with an empty selection nothing happens and no dialog is shown. Any
 * exception from the confirmation or the deletion is passed to the exception handler aggregator
 * instead of propagating to the command source. When the deletion empties the list and the target
 * path is auto-constructed, the destination folder and TargetPath are cleared, as DeleteAllCommand
 * does.
 */
using System;
using System.Windows;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.BatchProcess.Wpf.Utils;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class DeleteCommand : BaseCommand
    {
        private readonly IMsgDialogService _msgDialogService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ICfgService _cfgService;
        private readonly IDestPathService _destinationPathService;

        public DeleteCommand(IMsgDialogService msgDialogService,
            IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            ICfgService cfgService,
            IDestPathService destinationPathService)
        {
            _msgDialogService = msgDialogService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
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
            if (viewModel.SelectedItemList.Count > 0)
            {
                try
                {
                    DeleteSelectedItemList(viewModel);
                }
                catch (Exception e)
                {
                    _exceptionHandlerAggregatorService.Process(this, e);
                }
            }
        }

        private void DeleteSelectedItemList(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // Any answer other than Yes leaves the list untouched.
            var result = _msgDialogService.ShowMsgConfStd("publish.delete");

            if (result == MessageBoxResult.Yes)
            {
                ItemListChangeHelper.Delete(viewModel.ItemList, viewModel.SelectedItemList);

                // The reset happens only once the last item is gone; removing some of the items
                // keeps the destination, and a manually chosen path is never reset here.
                if (viewModel.ItemList.Count == 0
                    && _cfgService.IsTargetPathAutoConstructed())
                {
                    _destinationPathService.RootDestFolder = null;
                    viewModel.TargetPath = string.Empty;
                }
            }
        }
    }
}
