/*
 * Lets the user choose a local folder as the main publish destination. The folder is recorded in
 * the local-disc destination service and then shown on the plugin view model, whose publish target
 * switches to LocalDisk. Cancelling the folder dialog changes neither the service nor the view
 * model.
 */
using System.Windows;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class BrowseLocalDiskPathCommand:BaseCommand
    {
        private readonly ILocalizationService _localizationService;
        private readonly ILocalDiscDestPathService _localDiscDestPathService;

        public BrowseLocalDiskPathCommand(ILocalizationService localizationService,ILocalDiscDestPathService localDiscDestPathService)
        {
            _localizationService = localizationService;
            _localDiscDestPathService = localDiscDestPathService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            var folder = SystemDialogHelper.ShowSelectFolderDialog(_localizationService.GetText("app.plugin.batchStd.header.local.storage.path"));
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            // Set for the main destination; the copy destination uses SetForCopy in the sibling
            // command.
            _localDiscDestPathService.Set(folder);

            UpdateViewModel(viewModel, folder);
        }

        private static void UpdateViewModel(PluginViewModel viewModel, string selectedPath)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            viewModel.TargetPath = selectedPath;
            // Path and target change together; ExecuteCommand later writes PublishTarget into the
            // process configuration under the publish target key.
            viewModel.PublishTarget = PublishTarget.LocalDisk;
        }
    }
}
