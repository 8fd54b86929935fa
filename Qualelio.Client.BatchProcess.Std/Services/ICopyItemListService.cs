/*
 * Contract for a single cancellable step that takes no item list.
 */
using System.Threading;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface ICopyItemListService
    {
        void Process(CancellationToken token);
    }
}
