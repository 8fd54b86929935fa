/*
 * Command that empties the plugin's item list after the user confirms in a question dialog built
 * from the "publish.delete.all" message. Any answer other than Yes leaves the list as it is.
 */
using System.Windows;
using System.Windows.Input;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class DeleteAllCommand : BaseCommand
    {
        private readonly IMsgService _msgService;
        private readonly IMsgDialogService _msgDialogService;

        /// <summary>
        /// 初期化
        /// </summary>
        public DeleteAllCommand(IMsgService msgService, IMsgDialogService msgDialogService)
        {
            _msgService = msgService;
            _msgDialogService = msgDialogService;
        }

        #region ICommand メンバ
        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // 確認ダイアログを表示.
            var msg = _msgService.CreateMsgConfStd("publish.delete.all");
            // Any result other than Yes, such as No, returns without changing anything.
            if (_msgDialogService.ShowMsgDialogQuestion(msg) != MessageBoxResult.Yes)
            {
                return;
            }

            // Every item is removed at once, whether it is selected or not; an empty list simply
            // stays empty.
            viewModel.ItemList.Clear();
        }
        #endregion
    }
}
