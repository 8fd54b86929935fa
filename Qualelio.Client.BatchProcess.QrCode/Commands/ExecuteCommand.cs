/*
 * Runs the batch process over every listed item. It first checks that the list is ready and asks
 * for confirmation unless that is turned off. It then copies each row's page range onto its
 * library item and hands the items to the process service together with the owning window.
 * Afterwards it either reports success and marks each row as published or, in auto-execute mode,
 * closes the window. Any exception along the way goes to the shared exception handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.QrCode.Services;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class ExecuteCommand:BaseCommand {
        private readonly IValidationService _validationService;
        private readonly IMsgDialogService _msgDialogService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly IProcessService _processService;
        private readonly ILibraryItemViewModelService _itemViewModelService;

        public ExecuteCommand(IValidationService validationService,
                              IMsgDialogService msgDialogService,
                              IProcessService processService,
                              IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
                              ILibraryItemViewModelService itemViewModelService) {
            _validationService = validationService;
            _msgDialogService = msgDialogService;
            _processService = processService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _itemViewModelService = itemViewModelService;
        }

        public override void Execute(object parameter) {
            // The parameter must be an object array holding both a Window and a PluginViewModel. A
            // different type throws InvalidCastException and a missing element makes First throw
            // InvalidOperationException, both outside the handler.
            object[] paramList = (object[])parameter;

            Window wnd = (Window)paramList.First(p => p is Window);
            PluginViewModel viewModel = (PluginViewModel)paramList.First(p => p is PluginViewModel);

            ExecuteInternal(wnd, viewModel);
        }

        /// <summary>
        /// This is async void, so Execute returns at the first await and the caller cannot see when
        /// the run completes. The try block is the only place that catches errors from the awaited
        /// process.
        /// </summary>
        private async void ExecuteInternal(Window parent, PluginViewModel viewModel) {
            try {
                // CheckReadyToPublish returns nothing, so a failed check can only stop the run by
                // throwing, and the exception lands in the catch below.
                _validationService.CheckReadyToPublish(viewModel);

                // Short-circuit: when IsHideConfirmation is set, as InitDataCommand does for
                // child-process runs, the start question is never shown.
                if (viewModel.IsHideConfirmation || CreateConfirmation(viewModel.ProcessName)) {
                    IList<ILibraryItem> itemList = CreateProcessArg(viewModel);

                    await _processService.Process(parent, itemList);

                    if (!viewModel.IsAutoExecute) {
                        _msgDialogService.ShowPublishSuccessMsg(viewModel.ProcessName);

                        UpdateItemList(viewModel);
                    }
                    else {
                        // In auto-execute mode no success message appears and the rows are not
                        // marked as published; the window is closed instead.
                        parent.Close();
                    }
                }
            }
            catch (Exception ex) {
                _exceptionHandlerAggregatorService.Process(this, ex);
            }
        }

        private void UpdateItemList(PluginViewModel viewModel) {
            foreach (LibraryItemViewModel item in viewModel.ItemList) {
                _itemViewModelService.SetPublished(item);
            }
        }

        private bool CreateConfirmation(string actionName) {
            MessageBoxResult result =
                _msgDialogService.ShowStartMsgQuestion(actionName);

            return result == MessageBoxResult.Yes;
        }

        private static IList<ILibraryItem> CreateProcessArg(PluginViewModel viewModel) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            foreach (var item in viewModel.ItemList) {
                // Only the ILibraryItem objects reach the process, so the page range travels
                // inside each item's field values under the plugin's key, overwriting any earlier
                // value.
                item.LibraryItem.FieldValueList[Constants.Field.QrCodePageRange] = item.QrCodePageRange;
            }

            // ToList builds a new list, so later changes to ItemList do not alter which items the
            // process receives.
            return viewModel.ItemList.Select(i => i.LibraryItem).ToList();
        }
    }
}
