/*
 * Builds a view model from a library item, and updates an existing view model in place without
 * returning anything.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface ILibraryItemViewModelService {
        LibraryItemViewModel Create(ILibraryItem item);
        void SetPublished(LibraryItemViewModel itemViewModel);
    }
}
