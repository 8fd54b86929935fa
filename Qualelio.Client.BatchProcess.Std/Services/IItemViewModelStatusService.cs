/*
 * Maps one library item view model to a LibraryItemStatus value through its single method.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IItemViewModelStatusService {
        LibraryItemStatus GetItemStatus(LibraryItemViewModel item);
    }
}
