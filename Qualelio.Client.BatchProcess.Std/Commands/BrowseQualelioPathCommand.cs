/*
 * Lets the user pick a destination library folder for publishing and writes it into the plugin
 * view model. Execute ignores any parameter that is not a PluginViewModel. ExecuteInternal opens
 * the library folder picker, and when a folder comes back, UpdateDestPath stores it as the root
 * destination folder on the shared destination path service. UpdateViewModel then reads the
 * resulting path back into TargetPath and sets the publish target to Qualelio. UpdateDestPath is
 * public, so other code can set the folder without showing the picker.
 */
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Control;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class BrowseQualelioPathCommand : BaseCommand
    {
        private readonly INameService _nameService;
        private readonly IDestPathService _destinationPathService;

        /// <summary>
        /// Resolved by name from the object factory on every access rather than held in a field.
        /// </summary>
        private static ILibraryAction LibraryAction => SpringFactoryHelper.GetObject<ILibraryAction>("LibraryAction");

        public BrowseQualelioPathCommand(INameService nameService,
            IDestPathService destinationPathService)
        {
            _nameService = nameService;
            _destinationPathService = destinationPathService;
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
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            // The "as" cast yields null when the picker returns nothing or something that is not a
            // folder, and in that case the view model is left unchanged.
            var destFolder = LibraryAction.Get(true, TreeSelectionMode.Folder, "publish.select.path") as ILibraryFolder;

            if (destFolder != null)
            {
                UpdateDestPath(viewModel, destFolder);
            }
        }

        public void UpdateDestPath(PluginViewModel viewModel, ILibraryFolder folder)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(folder, nameof(folder));

            // Order matters: the folder must be on the service before UpdateViewModel runs, since
            // TargetPath is computed from the service, not from the folder argument.
            _destinationPathService.RootDestFolder = folder;
            UpdateViewModel(viewModel);
        }

        private void UpdateViewModel(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            viewModel.TargetPath = _destinationPathService.GetDestFolderPath();
            viewModel.PublishTarget = Entities.PublishTarget.Qualelio;
        }
    }
}
