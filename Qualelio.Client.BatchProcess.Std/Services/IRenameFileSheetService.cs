/*
 * Process takes folder paths alongside library items, and IsRenameRequired is a bool a caller can
 * test before calling it.
 */
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IRenameFileSheetService {
        void Process(IReadOnlyList<string> folderPathList, IList<ILibraryItem> itemList);
        bool IsRenameRequired();
    }
}
