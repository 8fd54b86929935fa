/*
 * Contract for a cancellable step that takes the source items and a separate mutable list of
 * uploaded items.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IAddItemListService
    {
        void Process(IReadOnlyList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token);
    }
}
