/*
 * Contract with a regular and a copy variant, each taking the item list, a list for uploaded items
 * and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface IAddReferenceItemListService
    {
        void Process(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token);

        void ProcessCopy(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList,
            CancellationToken token);
    }
}
