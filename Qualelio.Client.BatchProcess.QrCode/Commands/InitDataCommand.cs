/*
 * Prepares the plugin view model when the window starts. It enables the status and revision
 * columns from configuration and registers the configured revision and status fields as required.
 * If a command-line argument file was given, it loads that file's items into the list and deletes
 * the file. When the file marks the run as a child process, the command switches to auto-execute
 * and at once triggers the view model's execute command with the same parameter array.
 */
using System;
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.QrCode.Services;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Entity;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using ICfgService = Qualelio.Client.BatchProcess.QrCode.Services.ICfgService;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class InitDataCommand:BaseCommand {
        /// <summary>
        /// Resolved by name from the Spring object factory on every access rather than injected.
        /// </summary>
        private static ILibraryItemRequiredFieldService LibraryItemRequiredFieldService =>
            SpringFactoryHelper.GetObject<ILibraryItemRequiredFieldService>("LibraryItemRequiredFieldService");

        /// <summary>
        /// Also looked up by name on each use; unlike the service above, this is an instance
        /// property.
        /// </summary>
        private IBatchProcessLoaderAction BatchProcessLoaderAction =>
            SpringFactoryHelper.GetObject<IBatchProcessLoaderAction>("BatchProcessLoaderAction");

        private readonly ICfgService _cfgService;
        private readonly ILibraryItemListAddService _libraryItemListAddService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ILibraryItemLookupService _libraryItemLookupService;

        public InitDataCommand(ICfgService cfgService,
                               ILibraryItemListAddService libraryItemListAddService,
                               IExceptionHandlerAggregatorService
                                   exceptionHandlerAggregatorService,
                               ILibraryItemLookupService libraryItemLookupService) {
            _cfgService = cfgService;
            _libraryItemListAddService = libraryItemListAddService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _libraryItemLookupService = libraryItemLookupService;
        }

        public override void Execute(object parameter) {
            // Anything other than an object array makes the whole command a no-op; inside the
            // array a PluginViewModel must be present, or First throws outside the try.
            object[] paramList = parameter as object[];

            if (paramList != null) {
                PluginViewModel viewModel = (PluginViewModel)paramList.First(p => p is PluginViewModel);

                try {
                    ExecuteInternal(viewModel);
                }
                catch (Exception ex) {
                    _exceptionHandlerAggregatorService.Process(this, ex);
                }

                // This runs even after a handled initialisation error, so an auto-execute run
                // still goes on to ExecuteCommand.
                if (viewModel.IsAutoExecute) {
                    // Flagged before execution because ExecuteCommand closes the window itself in
                    // auto-execute mode.
                    viewModel.ProcessWindowClosingCommand.IsConfDialogSkipped = true;
                    // The original parameter is forwarded, so it must also contain the Window that
                    // ExecuteCommand requires.
                    viewModel.ExecuteCommand.Execute(parameter);
                }
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            viewModel.IsStatusFieldEnabled = _cfgService.IsQrCodeStatusEnabled();
            // The revision column is enabled only when the configured revision field name is not
            // blank.
            viewModel.IsRevisionFieldEnabled = !string.IsNullOrWhiteSpace(_cfgService.GetRevisionFieldStaticName());

            InitRequiredFieldList();

            if (!string.IsNullOrEmpty(viewModel.CommandLineArg)) {
                // 起動引数に指定されたファイルのパスから対象アイテムのリストを取得して、ビュー モデルのアイテム リストに補充する。

                ProcessCommandLineArgs(viewModel, viewModel.CommandLineArg);
            }
        }

        private void ProcessCommandLineArgs(PluginViewModel viewModel, string argFilePath) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(argFilePath, nameof(argFilePath));

            BatchProcessCommandArgs args = BatchProcessLoaderAction.ProcessCommandArgFile(argFilePath);

            // A child-process run turns off confirmation and turns on auto-execute, which Execute
            // checks after initialisation returns.
            if (args.IsChildProcess) {
                viewModel.IsHideConfirmation = true;
                viewModel.IsAutoExecute = true;
            }

            // Items named in the argument file go through the lookup service before they are added
            // to the view model's list.
            var itemList = _libraryItemLookupService.GetFullLibraryItemList(args.LibraryItemList);

            _libraryItemListAddService.AddItemList(viewModel.ItemList, itemList);

            // The file is deleted only after its items were added; if loading or adding throws,
            // the deletion is skipped and the file remains.
            IOHelper.Delete(argFilePath);
        }

        private void InitRequiredFieldList() {
            string revisionFieldName = _cfgService.GetRevisionFieldStaticName();

            // This test is IsNullOrEmpty, not IsNullOrWhiteSpace, so a whitespace-only name is
            // registered as required while the revision column stays disabled.
            if (!string.IsNullOrEmpty(revisionFieldName)) {
                LibraryItemRequiredFieldService.Add(revisionFieldName);
            }

            string statusFieldName = _cfgService.GetStatusFieldName();

            if (!string.IsNullOrEmpty(statusFieldName)) {
                LibraryItemRequiredFieldService.Add(statusFieldName);
            }
        }
    }
}
