using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;
using Qualelio.Client.BatchProcess.Services;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// Publishes the local copies of library items. Non-DWG items go to the office service one at a
    /// time. DWG items are collected and passed to the CAD service in a single batch after the
    /// loop, so the CAD run gets every drawing at once.
    /// </summary>
    internal class ExternalAppItemListService : IExternalAppItemListService
    {
        private readonly ICadService _cadService;
        private readonly IOfficeService _officeService;
        private readonly IProcessCfgService _processCfgService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly IRenameFileSheetService _renameFileSheetService;


        //--------------------------------------------------------------
        //Constructor
        //--------------------------------------------------------------

        public ExternalAppItemListService(ICadService cadService, IOfficeService officeService, IProcessCfgService processCfgService, IBatchProcessItemLocalPathService itemLocalPathService, IRenameFileSheetService renameFileSheetService)
        {
            _cadService = cadService;
            _officeService = officeService;
            _processCfgService = processCfgService;
            _itemLocalPathService = itemLocalPathService;
            _renameFileSheetService = renameFileSheetService;
        }


        //--------------------------------------------------------------
        //Properties
        //--------------------------------------------------------------

        public Action<int, int> UpdateProgressBar { get; set; }

        //--------------------------------------------------------------
        //Methods
        //--------------------------------------------------------------

        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Cancellation before any work returns without logging or touching the progress bar.
            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessItemList(itemList, token);
        }

        private void ProcessOfficeItem(ILibraryItem libraryItem, string localPath)
        {
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));
            CheckHelper.CheckNull(localPath, nameof(localPath));

            // Files with no extension, or not recognised as office files, are skipped without
            // error, but the caller still counts them in progress.
            if (!string.IsNullOrEmpty(GetExtension(localPath)) && IOHelper.IsFileOffice(localPath))
            {
                var localFileItem = CreateLocalFileItem(libraryItem);

                _officeService.Start(localPath, localFileItem.SheetList, IsSeparatePdf());
            }
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            var currentItem = 0;
            DoUpdateProgressBar(itemList.Count, currentItem);

            var dwgItemList = new List<ILibraryItem>();

            // The returned counter is how many items have already been reported, so the DWG batch
            // continues progress from that point.
            currentItem = ProcessItemList(itemList, token, dwgItemList, currentItem);

            // The DWG batch is skipped if cancellation arrived during the first pass. Once the CAD
            // call starts, the token is no longer checked.
            if (dwgItemList.Count > 0 && !token.IsCancellationRequested)
            {
                ProcessDwgList(itemList, currentItem, dwgItemList);
            }
        }

        private int ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token, List<ILibraryItem> dwgItemList, int currentItem)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            foreach (var libraryItem in itemList)
            {
                if (token.IsCancellationRequested)
                {
                    // Items after this point are neither processed nor added to the DWG list.
                    return currentItem;
                }
                currentItem = ProcessItem(itemList, libraryItem, dwgItemList, currentItem);
            }

            return currentItem;
        }

        private int ProcessItem(IList<ILibraryItem> itemList, ILibraryItem libraryItem, List<ILibraryItem> dwgItemList, int currentItem)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));
            CheckHelper.CheckNull(dwgItemList, nameof(dwgItemList));

            var localPath = _itemLocalPathService.Get(libraryItem);

            // Items without a local path are skipped and do not advance the progress counter.
            if (string.IsNullOrEmpty(localPath))
            {
                return currentItem;
            }

            // DWG files are always deferred, whatever the PDF setting; that flag reaches them
            // through AutoCadParam. Other items are neither processed nor counted when PDF
            // creation is off.
            if (IsDwgFile(localPath))
            {
                dwgItemList.Add(libraryItem);
            }
            else if (IsCreatePdf())
            {
                ProcessOfficeItem(libraryItem, localPath);

                DoUpdateProgressBar(itemList.Count, ++currentItem);
            }

            return currentItem;
        }

        private bool IsCreatePdf()
        {
            // PDF creation defaults to on when the key is not configured.
            return _processCfgService.GetAsBool("cfg.process.std.publish.pdf", true);
        }

        private bool IsCreateCopy()
        {
            return _processCfgService.GetAsBool("cfg.process.std.publish.copy.create", false);
        }

        private bool IsSeparatePdf()
        {
            return _processCfgService.GetAsBool("cfg.process.std.separate.pdf", false);
        }

        private IList<LibraryItemViewModel> GetLibraryItemViewModelList()
        {
            // The setting is stored as a plain object and cast here, so any other stored type
            // throws InvalidCastException.
            return (IList<LibraryItemViewModel>)_processCfgService.Get<object>("cfg.process.std.publish.item.list", null);
        }

        private static bool IsDwgFile(string filePath)
        {
            CheckHelper.CheckNull(filePath, nameof(filePath));

            return string.Equals(GetExtension(filePath), ".dwg", StringComparison.OrdinalIgnoreCase);
        }

        private void ProcessDwgList(IList<ILibraryItem> itemList, int currentItemIndex, List<ILibraryItem> dwgItemList)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(dwgItemList, nameof(dwgItemList));

            // The CAD batch reports no progress of its own, so the bar jumps halfway before the
            // call. For example, with 4 items done and 6 DWG items, it reports 7 and then 10.
            DoUpdateProgressBar(itemList.Count, currentItemIndex + dwgItemList.Count / 2);

            var autoCadParam = CreateAutoCadParam(dwgItemList);

            var localPathList = _cadService.Start(autoCadParam);

            // Renaming receives the full item list, not only the DWG subset.
            _renameFileSheetService.Process(localPathList, itemList);

            DoUpdateProgressBar(itemList.Count, currentItemIndex + dwgItemList.Count);
        }

        private AutoCadParam CreateAutoCadParam(List<ILibraryItem> dwgItemList)
        {
            CheckHelper.CheckNull(dwgItemList, nameof(dwgItemList));

            return new AutoCadParam
            {
                ItemList = CreateDwgLocalFileItemList(dwgItemList),
                IsCreatePdf = IsCreatePdf(),
                IsSeparatePdf = IsSeparatePdf(),
                IsRenameLayout = _renameFileSheetService.IsRenameRequired(),
                IsCreateCopyEnabled = _processCfgService.GetAsBool("cfg.process.std.publish.copy.enabled", false),
                IsCreateCopy = IsCreateCopy(),
                IsDeleteSign = _processCfgService.GetAsBool("cfg.process.std.publish.delete.sign", false),
                IsDeleteSignForCopy = _processCfgService.GetAsBool("cfg.process.std.publish.delete.sign.copy", false)
            };
        }

        private IReadOnlyList<LocalFileItem> CreateDwgLocalFileItemList(List<ILibraryItem> dwgItemList)
        {
            var list = new List<LocalFileItem>();
            foreach (var libraryItem in dwgItemList)
            {
                var localFileItem = CreateLocalFileItem(libraryItem);
                list.Add(localFileItem);
            }

            return list;
        }

        private LocalFileItem CreateLocalFileItem(ILibraryItem libraryItem)
        {
            // The LibraryItem and sheet list assignments below are made on the Clone result, not
            // on the object returned by GetAsLocalFileItem.
            var localFileItem = (LocalFileItem)_itemLocalPathService.GetAsLocalFileItem(libraryItem).Clone();
            localFileItem.LibraryItem = libraryItem;

            InitPublishSheetList(localFileItem);

            return localFileItem;
        }

        private void InitPublishSheetList(LocalFileItem localFileItem)
        {
            CheckHelper.CheckNull(localFileItem, nameof(localFileItem));

            var viewModelList = GetLibraryItemViewModelList();

            foreach (var viewModel in viewModelList)
            {
                // View models are matched by reference, and only the first match is used.
                if (viewModel.LibraryItem == localFileItem.LibraryItem)
                {
                    InitPublishSheetList(localFileItem, viewModel);
                    break;
                }
            }
        }

        private void InitPublishSheetList(LocalFileItem localFileItem, LibraryItemViewModel libraryItemViewModel)
        {
            if (libraryItemViewModel.SheetList == null)
            {
                return;
            }

            // The index counts every sheet, selected or not, so OrderIndex keeps the sheet's
            // original position. For sheets A, B, C with only C selected, C gets OrderIndex 2.
            var index = 0;
            foreach (var sheetViewModel in libraryItemViewModel.SheetList)
            {
                if (sheetViewModel.IsSelected && sheetViewModel.IsInitialized)
                {
                    // SheetList stays null, not empty, when no sheet is both selected and
                    // initialized.
                    if (localFileItem.SheetList == null)
                    {
                        localFileItem.SheetList = new List<SheetItem>();
                    }

                    localFileItem.SheetList.Add(new SheetItem
                    {
                        Name = sheetViewModel.SheetName,
                        OrderIndex = index,
                        IsInitialized = sheetViewModel.IsInitialized
                    });
                }

                index++;
            }
        }

        private static string GetExtension(string fileName)
        {
            CheckHelper.CheckNull(fileName, nameof(fileName));

            return Path.GetExtension(fileName);
        }

        private void DoUpdateProgressBar(int itemCount, int currentItem)
        {
            // Progress is silently dropped when no handler is set.
            UpdateProgressBar?.Invoke(itemCount, currentItem);
        }
    }
}
