/*
 * Command that fills the plugin's item list from the server when it is invoked with a
 * PluginViewModel, and ignores any other parameter. The work is handed to
 * ILibraryItemListAddService.AddListFromServer. Any exception raised there, or by the null check,
 * goes to the exception handler aggregator instead of escaping to the caller.
 */
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.UI.UIManager;
using Qualelio.Client.BatchProcess.PdfMerge.Constants;
using Qualelio.Client.Common.Util;
using Qualelio.Client.BatchProcess.PdfMerge.Services;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class AddCommand : BaseCommand
    {
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;
        private readonly ILibraryItemListAddService _libraryItemListAddService;

        /// <summary>
        /// 初期化
        /// </summary>
        public AddCommand(
            IExceptionHandlerAggregatorService exceptionHandlerAggregatorService,
            ILibraryItemListAddService libraryItemListAddService)
        {
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
            _libraryItemListAddService = libraryItemListAddService;
        }

        #region ICommand メンバ
        public override void Execute(object parameter)
        {
            // The type test also filters out null, so a null parameter does nothing.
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

                // The view model's own ItemList is the target, so new items land in the same
                // collection that the delete, move and execute commands work on.
                _libraryItemListAddService.AddListFromServer(viewModel.ItemList);
            }
            catch (System.Exception e)
            {
                // エラーハンドリング、サーバアクセスエラー処理
                _exceptionHandlerAggregatorService.Process(this, e);
            }
        }
        #endregion
    }
}
