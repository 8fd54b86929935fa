/*
 * Command that runs the PDF merge on every item in the plugin list. Execute expects an object
 * array that holds the owner Window and the PluginViewModel. ExecuteInternal then validates
 * readiness, asks the user to confirm, copies the library items out of the view model and
 * initialises the process configuration. It then awaits IProcessService.Process, reports success
 * and marks each list item as published. Any exception along the way, including a failed
 * validation, goes to the exception handler aggregator, and declining the confirmation stops the
 * run before any work is done.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Qualelio.Client.BatchProcess.PdfMerge.Constants;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.PdfMerge.Services;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.UI.UIManager;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class ExecuteCommand : BaseCommand
    {
        private readonly IProcessService _processService;

        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly IValidationService _validationService;

        private readonly IMsgDialogService _msgDialogService;

        private readonly IProcessCfgService _processCfgService;

        private readonly ILibraryItemViewModelService _itemViewModelService;

        /// <summary>
        /// 初期化
        /// </summary>
        public ExecuteCommand(
            IProcessService processService,
            IValidationService validationService,
            IMsgDialogService msgDialogService,
            IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            IProcessCfgService processCfgService,
            ILibraryItemViewModelService itemViewModelService)
        {
            _processService = processService;
            _validationService = validationService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _processCfgService = processCfgService;
            _itemViewModelService = itemViewModelService;

            _msgDialogService = msgDialogService;
        }

        #region ICommand メンバ

        public override void Execute(object parameter)
        {
            // Both values are picked out by type, so their position in the array does not matter.
            var args = (object[])parameter;
            var window = (Window)args.First(p => p is Window);
            var viewModel = (PluginViewModel) args.First(p => p is PluginViewModel);

            ExecuteInternal(window, viewModel);
        }

        private async void ExecuteInternal(Window parent, PluginViewModel viewModel)
        {
            try
            {
                _validationService.CheckReadyToPublish(viewModel);
                if (!CreateConfirmation(viewModel.ProcessName))
                {
                    return;
                }

                var itemList = CreateActionArg(viewModel);
                // The configuration is set after confirmation and right before processing, so the
                // path-select flag matches the view model at the moment the run starts.
                InitProcessCfg(viewModel);
                await _processService.Process(parent, itemList);
                _msgDialogService.ShowPublishSuccessMsg(viewModel.ProcessName);

                // Runs only after the awaited process and the success message complete without
                // throwing, so a failed run leaves item states unchanged.
                UpdateItemList(viewModel);
            }
            catch (System.Exception e)
            {
                _exceptionHandlerAggregatorService.Process(this, e);
            }
        }

        private void InitProcessCfg(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // Example: with IsPathSelectEnabled false, the single option is
            // ("cfg.process.pdfMerge.path.select.enabled", false).
            var opts = new List<KeyValuePair<string, object>> {
                new KeyValuePair<string, object>(ProcessCfg.IsPathSelectEnabled, viewModel.IsPathSelectEnabled),
            };

            _processCfgService.Init(opts);
        }

        private void UpdateItemList(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            foreach (var item in viewModel.ItemList)
            {
                _itemViewModelService.SetPublished(item);
            }
        }

        private IReadOnlyList<ILibraryItem> CreateActionArg(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // Returns a separate list of the underlying library items in the current list order,
            // so the order set with MoveUp and MoveDown is the order passed to the process.
            return viewModel.ItemList.Select(i => i.LibraryItem).ToList();
        }

        private bool CreateConfirmation(string actionName)
        {
            return _msgDialogService.ShowStartMsgQuestion(actionName) == MessageBoxResult.Yes;
        }
        #endregion
    }
}
