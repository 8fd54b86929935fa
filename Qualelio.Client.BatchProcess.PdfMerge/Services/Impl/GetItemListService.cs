/*
 * Fetches each library item into its local folder, in list order. For every item it asks the
 * storage service for that item's local folder, reinitialises the get-item service with the full
 * list and that folder, and then passes the item to it. Cancellation is checked before each item,
 * and items already fetched are left in place.
 */
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class GetItemListService : IGetItemListService
    {
        private readonly IGetItemService _getItemService;
        private readonly ILibraryItemStorageService _libraryItemStorageService;

        public GetItemListService(IGetItemService getItemService, ILibraryItemStorageService libraryItemStorageService)
        {
            _getItemService = getItemService;
            _libraryItemStorageService = libraryItemStorageService;
        }

        public void Process(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // A cancelled token returns before any item is touched.
            if (token.IsCancellationRequested)
            {
                return;
            }

            ProcessItemList(itemList, token);
        }

        private void ProcessItemList(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            foreach (var libraryItem in itemList)
            {
                // Returning here leaves the remaining items unfetched. Earlier items are not
                // rolled back.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ProcessItem(itemList, libraryItem);
            }
        }

        private void ProcessItem(IReadOnlyList<ILibraryItem> itemList, ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            var localPath = _libraryItemStorageService.GetItemLocalFolder(libraryItem);
            // Init runs before every GetItem with the current item's folder, so the get-item
            // service never carries a previous item's folder into the next call.
            _getItemService.Init(itemList, localPath);
            _getItemService.GetItem(libraryItem, localPath);
        }
    }
}
