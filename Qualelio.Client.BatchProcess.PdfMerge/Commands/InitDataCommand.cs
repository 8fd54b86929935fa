/*
 * Command that prepares the plugin at start-up. It first registers the configured revision field
 * as a required field for library items. If the view model holds a command-line argument, that
 * argument is treated as the path of an argument file, which the loader reads. A destination
 * folder in the file is applied through BrowsePathCommand.UpdateDestPath on the UI dispatcher, and
 * the file's items are looked up in full and added to the list. Exceptions from any step go to the
 * exception handler aggregator.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.PdfMerge.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Constants;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Entity;
using Qualelio.Client.Common.UI.UIManager;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using ICfgService = Qualelio.Client.BatchProcess.PdfMerge.Services.ICfgService;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class InitDataCommand : BaseCommand
    {
        private readonly ICfgService _cfgService;

        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ILibraryItemListAddService _libraryItemListAddService;

        private readonly ILibraryItemLookupService _libraryItemLookupService;

        /// <summary>
        /// Both lookups below go through SpringFactoryHelper by name on every access instead of
        /// through the constructor.
        /// </summary>
        private static ILibraryItemRequiredFieldService LibraryItemRequiredFieldService =>
            SpringFactoryHelper.GetObject<ILibraryItemRequiredFieldService>(
                "LibraryItemRequiredFieldService");

        private static IBatchProcessLoaderAction BatchProcessLoaderAction =>
            SpringFactoryHelper.GetObject<IBatchProcessLoaderAction>(
                "BatchProcessLoaderAction");

        /// <summary>
        /// 初期化
        /// </summary>
        public InitDataCommand(
            ICfgService cfgService,
            ILibraryItemListAddService libraryItemListAddService,
            IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            ILibraryItemLookupService libraryItemLookupService)
        {
            _cfgService = cfgService;

            _libraryItemListAddService = libraryItemListAddService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _libraryItemLookupService = libraryItemLookupService;
        }

        #region ICommand メンバ

        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                try
                {
                    ExecuteInternal(viewModel);
                }
                catch (Exception e)
                {
                    _exceptionHandlerAggregatorService.Process(this, e);
                }
            }
        }

        /// <summary>
        ///     初期表示時の処理
        /// </summary>
        /// <param name="viewModel">ビューモデル</param>
        private void ExecuteInternal(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // Required fields are registered before any items are looked up from the argument
            // file.
            InitRequiredFieldList();

            // 起動引数を処理
            if (!string.IsNullOrEmpty(viewModel.CommandLineArg))
            {
                ProcessCommandLineArgs(viewModel, viewModel.CommandLineArg);
            }
        }

        private void ProcessCommandLineArgs(PluginViewModel viewModel, string argFilePath)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(argFilePath, nameof(argFilePath));

            var args = BatchProcessLoaderAction.ProcessCommandArgFile(argFilePath);
            // A null result from the loader means nothing is applied and the argument file is left
            // in place, because the finally block below is never reached.
            if (args == null)
            {
                return;
            }

            // 出力先
            var destFolder = args.DestFolder;
            if (destFolder != null)
            {
                // The destination update changes view-model state, so it is sent to the UI thread
                // with a synchronous Invoke; without a dispatcher the destination is skipped, but
                // items are still loaded.
                if (Application.Current.Dispatcher != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                        viewModel.CommandBrowsePath.UpdateDestPath(viewModel, destFolder));
                }
            }

            // 対象項目
            try
            {
                var itemList = _libraryItemLookupService.GetFullLibraryItemList(args.LibraryItemList);
                _libraryItemListAddService.AddList(viewModel.ItemList, itemList);
            }
            finally
            {
                // Runs even if the lookup or the add throws: path selection is turned off for a
                // child process, and the argument file is deleted in either case.
                viewModel.IsPathSelectEnabled = !args.IsChildProcess;

                // 引数ファイルを削除
                IOHelper.Delete(argFilePath);
            }
        }

        private void InitRequiredFieldList()
        {
            var revisionFieldStaticName = _cfgService.GetRevisionFieldStaticName();
            // A null or empty revision field name registers nothing.
            if (!string.IsNullOrEmpty(revisionFieldStaticName))
            {
                LibraryItemRequiredFieldService.Add(revisionFieldStaticName);
            }
        }
        #endregion
    }
}
