/*
 * Shows a folder picker titled with localized text and writes the chosen folder to the options
 * view model's local data path. Nothing is stored in a service here; ApplyOptionCommand later
 * passes this value on as the local storage root.
 */
using System.Windows;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class BrowseLocalDataPathCommand:BaseCommand
    {
        private readonly ILocalizationService _localizationService;

        public BrowseLocalDataPathCommand(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is PluginOptionViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginOptionViewModel viewModel)
        {
            var folder = SystemDialogHelper.ShowSelectFolderDialog(_localizationService.GetText("app.plugin.batchStd.header.local.storage.path"));
            // Null or empty means the dialog was cancelled, so the current path stays.
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            viewModel.LocalDataPath = folder;
        }
    }
}
