/*
 * Command that removes the selected items from the plugin's item list after a confirmation dialog.
 * With nothing selected it returns before asking, so no dialog appears. Otherwise the confirmation
 * and the removal through ItemListChangeHelper.Delete run inside a try block, and any exception
 * from them goes to the exception handler aggregator.
 */
using System.Windows;
using System.Windows.Input;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class DeleteCommand : BaseCommand
    {
        private readonly IMsgDialogService _msgDialogService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;

        /// <summary>
        /// 初期化
        /// </summary>
        public DeleteCommand(
            IMsgDialogService msgDialogService,
            IExceptionHandlerAggregatorService exceptionHandlerAggregatorService)
        {
            _msgDialogService = msgDialogService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
        }

        #region ICommand メンバ
        public override void Execute(object parameter)
        {
            // Parameters that are not a PluginViewModel, including null, are ignored.
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // 選択一覧なし
            if (viewModel.SelectedItemList.Count == 0)
            {
                // An empty selection ends here without showing a dialog or touching the list.
                return;
            }

            try
            {
                // 選択一覧あり
                DeleteSelectedItemList(viewModel);
            }
            catch (System.Exception e)
            {
                // エラーハンドリング、サーバアクセスエラー処理
                _exceptionHandlerAggregatorService.Process(this, e);
            }
        }

        /// <summary>
        /// Asks with the "publish.delete" confirmation and, only on Yes, passes both the full list
        /// and the selection to ItemListChangeHelper.Delete, which edits ItemList in place; any
        /// other answer keeps every item.
        /// </summary>
        private void DeleteSelectedItemList(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // 確認ダイアログを表示.
            if (_msgDialogService.ShowMsgConfStd("publish.delete") != MessageBoxResult.Yes)
            {
                return;
            }

            // 一覧から選択項目を削除
            ItemListChangeHelper.Delete(viewModel.ItemList, viewModel.SelectedItemList);
        }
        #endregion
    }
}
