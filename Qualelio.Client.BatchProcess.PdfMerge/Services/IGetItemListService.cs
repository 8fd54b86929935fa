/*
 * Contract for a cancellable step that processes a read-only list of library items.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IGetItemListService
    {
        void Process(IReadOnlyList<ILibraryItem> itemList, CancellationToken token);
    }
}
