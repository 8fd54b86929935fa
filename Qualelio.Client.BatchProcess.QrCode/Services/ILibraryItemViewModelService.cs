/*
 * Builds row view models from library items and marks rows as published after a successful run.
 */
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface ILibraryItemViewModelService {
        LibraryItemViewModel Create(ILibraryItem item);

        void SetPublished(LibraryItemViewModel itemViewModel);
    }
}
