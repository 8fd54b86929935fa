/*
 * Contract for a publishing step over a list of library items, with a regular and a copy variant.
 * Both take the items, caller-supplied lists for uploaded items and uploaded folders, and a
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface IAddItemListService
    {
        void Process(IReadOnlyList<ILibraryItem> itemList
            , IList<ILibraryItem> uploadedItemList
            , IList<ILibraryFolder> uploadedFolderList
            , CancellationToken token);

        void ProcessCopy(IReadOnlyList<ILibraryItem> itemList
            , IList<ILibraryItem> uploadedItemList
            , IList<ILibraryFolder> uploadedFolderList
            , CancellationToken token);
    }
}
