/*
 * Removes the selected items from the item list after the user confirms. When nothing is selected
 * the command does nothing and asks no question. Errors raised while asking or deleting go to the
 * shared exception handler.
 */
using System;
using System.Windows;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.BatchProcess.Wpf.Utils;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class DeleteCommand:BaseCommand {
        private readonly IMsgDialogService _msgDialogService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;

        public DeleteCommand(IMsgDialogService msgDialogService,
                             IExceptionHandlerAggregatorService exceptionHandlerAggregatorService) {
            _msgDialogService = msgDialogService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
        }

        public override void Execute(object parameter) {
            var viewModel = parameter as PluginViewModel;
            if (viewModel != null) {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // An empty selection skips the try block, so no dialog appears and no handler runs.
            if (viewModel.SelectedItemList.Count > 0) {
                try {
                    DeleteSelectedItemList(viewModel);
                }
                catch (Exception ex) {
                    _exceptionHandlerAggregatorService.Process(this, ex);
                }
            }
        }

        private void DeleteSelectedItemList(PluginViewModel viewModel) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // This confirmation key differs from the delete-all one. It also asks through
            // IMsgDialogService directly instead of building the text with IMsgService first.
            if (_msgDialogService.ShowMsgConfStd("publish.delete") == MessageBoxResult.Yes) {
                ItemListChangeHelper.Delete(viewModel.ItemList, viewModel.SelectedItemList);
            }
        }
    }
}
