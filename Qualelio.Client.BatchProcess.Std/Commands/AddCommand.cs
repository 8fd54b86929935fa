/*
 * Asks the add-list service to fill the plugin view model's item list and then refreshes the view
 * model's target path through the update service. Each step has its own try block, so a failure
 * while adding items still lets the target path refresh run. Both failures are passed to the
 * exception handler aggregator rather than rethrown.
 */
using System;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class AddCommand : BaseCommand
    {
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ILibraryItemListAddService _libraryItemListAddService;
        private readonly IUpdateTargetPathService _updateTargetPathService;

        public AddCommand(IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            ILibraryItemListAddService libraryItemListAddService, IUpdateTargetPathService updateTargetPathService)
        {
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _libraryItemListAddService = libraryItemListAddService;
            _updateTargetPathService = updateTargetPathService;
        }

        public override void Execute(object parameter)
        {
            // Any parameter that is not a PluginViewModel, null included, makes the command do
            // nothing.
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            try
            {
                CheckHelper.CheckNull(viewModel, nameof(viewModel));

                _libraryItemListAddService.AddListFromServer(viewModel.ItemList);
            }
            catch (Exception e)
            {
                // This command is passed as the source and the exception is swallowed here, so
                // Execute never throws from this step.
                _exceptionHandlerAggregatorService.Process(this, e);
            }

            // Outside the first try on purpose: the target path is refreshed even when adding the
            // list failed.
            try
            {
                UpdateTargetPath(viewModel);
            }
            catch (Exception e)
            {
                _exceptionHandlerAggregatorService.Process(this, e);
            }
        }

        private void UpdateTargetPath(PluginViewModel viewModel)
        {
            _updateTargetPathService.UpdateTargetPath(viewModel);
        }
    }
}
