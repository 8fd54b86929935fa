/*
 * Command that lets the user choose the destination library folder and shows its path in the
 * plugin view. ExecuteInternal opens the library folder picker. UpdateDestPath then stores the
 * chosen folder as IDestPathService.RootDestFolder and reads the destination path back into
 * TargetQualelioPath. UpdateDestPath is public so that InitDataCommand can apply a folder from a
 * start-up argument file without showing the dialog.
 */
using System.Windows.Input;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Control;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.BatchProcess.Wpf.Services;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class BrowsePathCommand : BaseCommand
    {
        private readonly IDestPathService _destPathService;

        /// <summary>
        /// Looked up by name through SpringFactoryHelper on every access rather than injected
        /// through the constructor.
        /// </summary>
        private static ILibraryAction LibraryAction =>
            SpringFactoryHelper.GetObject<ILibraryAction>("LibraryAction");

        /// <summary>
        /// 初期化.
        /// </summary>
        public BrowsePathCommand(IDestPathService destPathService)
        {
            _destPathService = destPathService;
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

            // Vitroのフォルダー参照ダイアログにてフォルダを選択
            var selectedObject = LibraryAction.Get(
                true,
                TreeSelectionMode.Folder,
                "publish.select.path");

            // キャンセル時
            if (selectedObject == null)
            {
                return;
            }
            // A selection that is not a folder is ignored just like a cancel, and the current
            // destination stays as it is.
            if (!(selectedObject is ILibraryFolder selectedFolder))
            {
                return;
            }

            UpdateDestPath(viewModel, selectedFolder);
        }

        /// <summary>
        /// 出力先パスを更新する.
        /// </summary>
        /// <param name="viewModel">プラグイン ビューモデル</param>
        /// <param name="folder">出力先</param>
        public void UpdateDestPath(PluginViewModel viewModel,ILibraryFolder folder)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(folder, nameof(folder));

            // The service must hold the new root before the path is read back; otherwise the view
            // would show the previous destination.
            _destPathService.RootDestFolder = folder;

            UpdatePathSelectControl(viewModel);
        }

        /// <summary>
        /// 出力先パスビュー部分を更新する.
        /// </summary>
        /// <param name="viewModel">プラグイン ビューモデル</param>
        private void UpdatePathSelectControl(PluginViewModel viewModel)
        {
            viewModel.TargetQualelioPath = _destPathService.GetDestFolderPath();
        }

        #endregion
    }
}
