/*
 * Works out the local folder where an item is stored. When the
 * cfg.process.pdfMerge.path.select.enabled setting is false or absent, the folder mirrors the
 * item's parent chain below the local storage root, starting after the root destination folder.
 * Otherwise every item shares one folder: the storage root plus the configured publish PDF folder
 * name.
 */
using System.Collections.Generic;
using System.IO;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class LibraryItemStorageService : ILibraryItemStorageService
    {
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly IDestPathService _destinationPathService;
        private readonly IProcessCfgService _processCfgService;
        private readonly IItemParentService _itemParentService;
        private readonly ICfgService _cfgService;

        public LibraryItemStorageService(ILocalStorageRootPathService localStorageRootPathService, IDestPathService destinationPathService, IProcessCfgService processCfgService, IItemParentService itemParentService,ICfgService cfgService)
        {
            this._localStorageRootPathService = localStorageRootPathService;
            this._destinationPathService = destinationPathService;
            this._processCfgService = processCfgService;
            this._itemParentService = itemParentService;
            this._cfgService = cfgService;
        }

        public string GetItemLocalFolder(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");
            // The parents are combined in the order returned, so the list has to run from the top
            // of the hierarchy down for the mirrored path to come out right.
            IList<ILibraryItem> itemParentList = _itemParentService.GetParentList(item);
            return this.GetLocalFolderPath(itemParentList);
        }

        private string GetLocalFolderPath(IList<ILibraryItem> itemParentList)
        {
            CheckHelper.CheckNull(itemParentList, "itemParentList");

            // ペイン選択使用機能がfalseの場合、ローカル格納ルートを親ペインまで作成
            if (!_processCfgService.GetAsBool("cfg.process.pdfMerge.path.select.enabled", false))
            {
                return GetLocalFolderPathByLocalStorageRoot(itemParentList);
            }

            string pdfFolderName = GetPdfFolderName();
            // A folder name of "." means the storage root itself, so no subfolder is appended.
            if (pdfFolderName == ".")
            {
                return this._localStorageRootPathService.Get();
            }
            return Path.Combine(this._localStorageRootPathService.Get(), pdfFolderName);
        }

        private string GetPdfFolderName()
        {
            string pdfFolderName = _cfgService.GetPublishPdfFolderName();
            // A null or empty configured name falls back to "PDF", giving <root>\PDF.
            if (string.IsNullOrEmpty(pdfFolderName))
            {
                return "PDF";
            }
            return pdfFolderName;
        }

        private string GetLocalFolderPathByLocalStorageRoot(IList<ILibraryItem> itemParentList)
        {
            CheckHelper.CheckNull(itemParentList, "itemParentList");

            string localFolderPath = _localStorageRootPathService.Get();

            // Stays false until the root destination folder shows up in the parent list; only
            // parents after it are appended, not the root destination itself. Example: parents
            // [Site, Dest, A, B] with Dest as the root destination give <root>\A\B, and if Dest
            // never appears the root path is returned unchanged.
            bool isContain = false;
            foreach (ILibraryItem item in itemParentList)
            {
                if (isContain)
                {
                    localFolderPath = Path.Combine(localFolderPath, item.Name);
                }
                else if(CompareHelper.Equals(item.UniqueId, _destinationPathService.RootDestFolder.UniqueId))
                {
                    isContain = true;
                }
            }

            return localFolderPath;
        }
    }
}
