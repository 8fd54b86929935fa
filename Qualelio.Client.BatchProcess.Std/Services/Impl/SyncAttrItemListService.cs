/*
 * Passes each item of a list to ISyncAttrItemService in order, stopping early when the token is
 * cancelled. Each item's extension is taken from its name and run through IsProcessItem before the
 * item is handed on. No exception is caught here, so a failure on one item stops the remaining
 * items and reaches the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class SyncAttrItemListService : ISyncAttrItemListService
    {
        private readonly ISyncAttrItemService _syncAttrItemService;
        private readonly IProcessCfgService _processCfgService;

        public SyncAttrItemListService(
            ISyncAttrItemService syncAttrItemService,
            IProcessCfgService processCfgService)
        {
            _syncAttrItemService = syncAttrItemService;
            _processCfgService = processCfgService;
        }

        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            // A null list is rejected before the cancellation check, so it fails even on a
            // cancelled token.
            CheckHelper.CheckNull(itemList, nameof(itemList));

            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessItemList(itemList, token);
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            foreach (var item in itemList)
            {
                // Cancellation is checked between items; items already synchronized keep their
                // changes.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ProcessItem(itemList, item);
            }
        }

        private void ProcessItem(IList<ILibraryItem> itemList, ILibraryItem item)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(item, nameof(item));

            // Path.GetExtension returns an empty string for a name without an extension, so the
            // null check in IsProcessItem passes for such items.
            var extension = Path.GetExtension(item.Name);
            if (!IsProcessItem(extension))
            {
                return;
            }

            _syncAttrItemService.Process(item);
        }

        private bool IsProcessItem(string extension)
        {
            CheckHelper.CheckNull(extension, nameof(extension));

            return true;
        }
    }
}
