/*
 * Shows an untitled single-file open dialog and stores the chosen file as the LSP path on the
 * options view model; a cancelled dialog, giving null or empty, leaves the current path unchanged.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class BrowseLspPathCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            if (parameter is PluginOptionViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginOptionViewModel viewModel)
        {
            var path = SystemDialogHelper.ShowOpenFileDialogAsSingle(string.Empty, string.Empty, string.Empty);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            viewModel.LspPath = path;
        }

    }
}
