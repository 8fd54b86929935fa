/*
 * Adds items fetched from the server to the plugin's item list when the command runs with a
 * PluginViewModel. Any other parameter is ignored. An exception thrown while adding goes to the
 * shared exception handler instead of leaving the command.
 */
using System;

using Qualelio.Client.BatchProcess.QrCode.Services;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class AddCommand:BaseCommand {
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ILibraryItemListAddService _libraryItemListAddService;

        public AddCommand(ILibraryItemListAddService libraryItemListAddService,
                          IExceptionHandlerAggregatorService exceptionHandlerAggregatorService) {
            _libraryItemListAddService = libraryItemListAddService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
        }

        public override void Execute(object parameter) {
            // The as cast yields null for a null or wrongly typed parameter, so the command then
            // does nothing.
            var viewModel = parameter as PluginViewModel;
            if (viewModel != null) {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel) {
            try {
                // The target is the view model's own ItemList, so the service adds to the list
                // that is bound to the window.
                _libraryItemListAddService.AddListFromServer(viewModel.ItemList);
            }
            catch (Exception ex) {
                _exceptionHandlerAggregatorService.Process(this, ex);
            }
        }
    }
}
