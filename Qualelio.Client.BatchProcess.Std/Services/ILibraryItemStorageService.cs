/*
 * Gives local folder paths as strings for a library item; GetItemLocalFolderPath takes the storage
 * root from the caller.
 */
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface ILibraryItemStorageService {
        string GetFileLocalFolder(ILibraryItem item);
        string GetItemLocalFolder(ILibraryItem item);
        string GetItemLocalFolderPath(string localStorageRoot, ILibraryItem item);
    }
}
