/*
 * Contract with the same cancellable Process signature as IGetItemListService, over read-only
 * library items.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IItemListService
    {
        void Process(IReadOnlyList<ILibraryItem> itemList, CancellationToken token);
    }
}
