/*
 * Lets the user pick a folder in the library tree as the root of the copy destination. The folder
 * is stored in the destination path service, and the view model then shows the copy path read back
 * from that service, with its copy target set to Qualelio. Because the shown path comes from
 * GetDestFolderPathForCopy and not from the folder itself, it reflects however the service derives
 * the copy path from the root.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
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
    public class BrowseQualelioPathCopyCommand : BaseCommand
    {
        private readonly IDestPathService _destinationPathService;

        /// <summary>
        /// Resolved through the Spring factory on every access, not kept in a field.
        /// </summary>
        private static ILibraryAction LibraryAction => SpringFactoryHelper.GetObject<ILibraryAction>("LibraryAction");

        public BrowseQualelioPathCopyCommand(IDestPathService destinationPathService)
        {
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

            // The as-cast gives null both for a cancelled selection and for a non-folder result,
            // and either case leaves everything unchanged.
            var folder = LibraryAction.Get(true, TreeSelectionMode.Folder, "publish.select.path") as ILibraryFolder;
            if (folder != null)
            {
                UpdateDestPath(viewModel, folder);
            }
        }

        /// <summary>
        /// Public so a folder chosen elsewhere can be applied directly. The service must be set
        /// before UpdateViewModel, because the view model reads its path back from the service.
        /// </summary>
        public void UpdateDestPath(PluginViewModel viewModel, ILibraryFolder folder)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            CheckHelper.CheckNull(folder, nameof(folder));

            _destinationPathService.RootDestFolderCopy = folder;

            UpdateViewModel(viewModel);
        }

        private void UpdateViewModel(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            viewModel.TargetPathCopy = _destinationPathService.GetDestFolderPathForCopy();
            viewModel.PublishTargetCopy = PublishTarget.Qualelio;
        }
    }
}
