/*
 * Validation contract for paths and items: the Is members answer with a bool, the void Check
 * members give back no value, and CreateValidExtensionList returns a read-only list of strings.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IItemValidationService {
        bool IsValidExtension(string path);
        bool IsPublishedStatus(LibraryItemViewModel item);
        bool IsValidStatus(LibraryItemViewModel item);
        void CheckParentContentType(ILibraryItem item);
        void CheckValidExtension(string path);
        void CheckParent(IList<LibraryItemViewModel> itemList, ILibraryItem libraryItem);
        IReadOnlyList<string> CreateValidExtensionList();
    }
}
