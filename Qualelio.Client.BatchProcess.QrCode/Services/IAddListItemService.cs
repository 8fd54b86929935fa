/*
 * Declares a cancellable step that works on a list of library items.
 */
using Qualelio.Client.Common.Entity;
using System.Collections.Generic;
using System.Threading;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface IAddListItemService {
        void Process(IList<ILibraryItem> itemList, CancellationToken token);
    }
}
