/*
 * Acts on a single library item view model and returns nothing.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface ISheetListService {
        void Process(LibraryItemViewModel itemViewModel);
    }
}
