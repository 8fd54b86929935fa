/*
 * Command that lets the user pick a folder for the option dialog's local data path, using a dialog
 * titled with a localized text. The chosen path is written straight into
 * OptionViewModel.LocalDataPath. Cancelling leaves the current value untouched.
 */
using System.Windows.Input;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class BrowseLocalDataPathCommand : BaseCommand
    {
        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// 初期化.
        /// </summary>
        public BrowseLocalDataPathCommand(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        #region ICommand メンバ
        public override void Execute(object parameter)
        {
            if (parameter is OptionViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(OptionViewModel viewModel)
        {
            // フォルダ選択ダイアログを表示.
            var path = SystemDialogHelper.ShowSelectFolderDialog(
                _localizationService.GetText("app.plugin.batchMergePdf.header.local.storage.path"));

            // キャンセル時時
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // Only a non-empty path reaches this line, so cancelling can never clear an existing
            // setting; ApplyOptionCommand persists the value later.
            viewModel.LocalDataPath = path;
        }
        #endregion
    }
}
