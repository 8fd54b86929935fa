/*
 * Process receives the full item list, the uploaded items and a CancellationToken;
 * IsProcessRequired is a read-only property.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IRenameItemListService {
        void Process(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token);
        bool IsProcessRequired { get; }
    }
}
