/*
 * Looks up a folder or a file for a local path within a read-only item list, returning the typed
 * result.
 */
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface ISourceLibraryItemFinderService {
        ILibraryFolder GetSourceFolder(string localPath, IReadOnlyList<ILibraryItem> itemList);
        ILibraryFile GetSourceFile(string localPath, IReadOnlyList<ILibraryItem> itemList);
    }
}
