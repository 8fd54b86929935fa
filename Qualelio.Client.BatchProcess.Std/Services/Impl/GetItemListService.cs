/*
 * Hands each library item in a list to the get-item service, and skips PDF items when the
 * "cfg.process.std.publish.pdf" setting is false. Process checks cancellation once, logs, then
 * walks the list. For each item, ProcessItem gets the item's local folders and computed name,
 * re-initializes the get-item service with a copy of the whole list and the CAD xref
 * configuration, then calls GetItem. Cancellation is checked only between items, so an item
 * already started runs to the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class GetItemListService: IGetItemListService
    {
        private readonly IGetItemService _getItemService;
        private readonly INameService _nameService;
        private readonly ILibraryItemStorageService _libraryItemStorageService;
        private readonly IProcessCfgService _processCfgService;
        private readonly ICadService _cadService;

        public GetItemListService(INameService nameService, IGetItemService getItemService,
            ILibraryItemStorageService libraryItemStorageService,
            IProcessCfgService processCfgService,
            ICadService cadService)
        {
            _getItemService = getItemService;
            _libraryItemStorageService = libraryItemStorageService;
            _processCfgService = processCfgService;
            _nameService = nameService;
            _cadService = cadService;
        }

        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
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

            // The token is checked before each item, so a cancel stops the loop before the next
            // item but does not interrupt the current one.
            foreach (ILibraryItem item in itemList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // The whole list is passed along with the item because ProcessItem re-initializes
                // the get-item service with every item, not just the current one.
                ProcessItem(itemList, item);
            }
        }

        private void ProcessItem(IList<ILibraryItem> itemList, ILibraryItem item)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(item, nameof(item));
            
            // A name without an extension yields an empty string here, which counts as publishable
            // because it does not equal ".pdf".
            string extension = System.IO.Path.GetExtension(item.Name);
            if (!GetIsPublishItem(extension))
            {
                return;
            }

            string localFolderItem = _libraryItemStorageService.GetItemLocalFolder(item);
            // Init runs again for every item, each time with a fresh ToList copy of the full list
            // and the current xref data, and always before GetItem for that item.
            _getItemService.Init(itemList.ToList(), localFolderItem, _cadService.GetXrefConfigurationData());
            string localFolderFile = _libraryItemStorageService.GetFileLocalFolder(item);
            string name = _nameService.GetItemName(item);
            _getItemService.GetItem(item, localFolderFile, name);
        }

        private bool GetIsPublishItem(string extension)
        {
            CheckHelper.CheckNull(extension, nameof(extension));
            bool isPublishPdf = _processCfgService.GetAsBool("cfg.process.std.publish.pdf", true);
            // Only PDFs depend on the setting. For example, ".PDF" with the setting false gives
            // !true || false = false and is skipped, while ".dwg" gives true whatever the setting
            // is.
            return !string.Equals(extension, ".pdf", System.StringComparison.OrdinalIgnoreCase) || isPublishPdf;
        }
    }
}
