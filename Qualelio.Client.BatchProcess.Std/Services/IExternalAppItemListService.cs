/*
 * Contract for a cancellable step over a list of library items, with no copy variant.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface IExternalAppItemListService
    {
        void Process(IList<ILibraryItem> itemList, CancellationToken token);
    }
}
