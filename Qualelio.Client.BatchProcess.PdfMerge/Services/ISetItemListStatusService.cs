/*
 * Contract for a cancellable step that works on the list of uploaded library items.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface ISetItemListStatusService
    {
        void Process(IList<ILibraryItem> uploadedItemList, CancellationToken token);
    }
}
