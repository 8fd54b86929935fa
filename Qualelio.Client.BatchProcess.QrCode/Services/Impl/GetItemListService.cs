/*
 * Downloads each library item into the local storage root folder through the item-fetching
 * service, one item at a time. Cancellation is checked once before starting and again before each
 * item. When cancelled, the loop stops and returns quietly without throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class GetItemListService : IGetItemListService
    {
        private readonly IGetItemService _getItemService;
        private readonly ILocalStorageRootPathService _localStorageRootPathService;

        public GetItemListService(ILocalStorageRootPathService localStorageRootPathService, IGetItemService getItemService)
        {
            _getItemService = getItemService;
            _localStorageRootPathService = localStorageRootPathService;
        }

        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            if (token.IsCancellationRequested)
            {
                // An already-cancelled token returns before any item is touched.
                return;
            }

            ProcessItemList(itemList, token);
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            foreach (ILibraryItem item in itemList)
            {
                if (token.IsCancellationRequested)
                {
                    // Items processed before cancellation stay downloaded, and the remaining items
                    // are skipped.
                    return;
                }
                // ToList builds a fresh copy of the whole list for each item, and that copy is
                // handed to Init.
                ProcessItem(itemList.ToList(), item);
            }
        }

        private void ProcessItem(IReadOnlyList<ILibraryItem> itemList, ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            // The root path is read again for each item rather than once per batch.
            String localFolderPath = GetLocalFolderPath();
            // Init runs before every GetItem call, each time with the full item list and the same
            // folder.
            _getItemService.Init(itemList, localFolderPath, String.Empty);
            _getItemService.GetItem(libraryItem, localFolderPath);
        }

        private String GetLocalFolderPath()
        {
            return _localStorageRootPathService.Get();
        }
    }
}
