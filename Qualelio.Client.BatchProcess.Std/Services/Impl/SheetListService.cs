/*
 * Fills a view model's sheet list for drawing and Excel items by downloading the item to a
 * temporary path, reading its sheets through IFileSheetListService and wrapping each as a
 * SheetViewModel. A non-null sheet list makes later calls return at once, so the download happens
 * at most once per view model. A wait cursor is shown during the download, and the temporary
 * folder is removed afterwards whether or not reading succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class SheetListService : ISheetListService
    {
        private readonly IGetItemService _getItemService;

        private static Qualelio.Client.Common.Service.ICfgService CommonCfgService =>
            SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>("CfgService");

        private static ILocalStorageLibraryTempService LocalStorageLibraryTempService =>
            SpringFactoryHelper.GetObject<ILocalStorageLibraryTempService>(nameof(LocalStorageLibraryTempService));

        private static IFileSheetListService FileSheetListService =>
            SpringFactoryHelper.GetObject<IFileSheetListService>(nameof(FileSheetListService));

        public SheetListService(IGetItemService getItemService)
        {
            _getItemService = getItemService;
        }

        public void Process(LibraryItemViewModel itemViewModel)
        {
            // The list is assigned before the download, so an earlier failed read leaves an empty
            // list here and is not retried.
            if (itemViewModel.SheetList != null)
            {
                return;
            }

            // Drawing and Excel files can both hold sheets; every other file is flagged false and
            // keeps a null list, so its type is checked again on the next call.
            if (IOHelper.IsFileDrawing(itemViewModel.LibraryItem.ServerRelativePath))
            {
                itemViewModel.CanHaveSheet = true;
            }
            else if (IOHelper.IsFileExcel(itemViewModel.LibraryItem.ServerRelativePath))
            {
                itemViewModel.CanHaveSheet = true;
            }
            else
            {
                itemViewModel.CanHaveSheet = false;
                return;
            }

            itemViewModel.SheetList = new ObservableCollection<SheetViewModel>();
            var tempPath = LocalStorageLibraryTempService.CreateTempPath(itemViewModel.LibraryItem);
            try
            {
                // The wait cursor is cleared in the finally block, so an exception during download
                // does not leave it stuck.
                Mouse.OverrideCursor = Cursors.Wait;

                // Init is given a one-item list with the same temp path and empty third argument
                // that GetItem then uses for the download.
                _getItemService.Init(
                    new List<ILibraryItem> {itemViewModel.LibraryItem},
                    tempPath,
                    string.Empty);

                var localPath = _getItemService.GetItem(itemViewModel.LibraryItem, tempPath, string.Empty, false);
                var list = FileSheetListService.Create(localPath);
                AddSheetList(itemViewModel.SheetList, list);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                // Removes the parent folder of the temp path, not only the file; a delete failure
                // is logged and never hides the result.
                DeleteDirectory(Path.GetDirectoryName(tempPath));
            }
        }

        private static void DeleteDirectory(string localPath)
        {
            try
            {
                if (Directory.Exists(localPath))
                {
                    Directory.Delete(localPath, true);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private void AddSheetList(ObservableCollection<SheetViewModel> sheetViewModelList, IList<SheetItem> sheetList)
        {
            foreach (var cadLayout in sheetList)
            {
                sheetViewModelList.Add(CreateSheet(cadLayout));
            }
        }

        private SheetViewModel CreateSheet(SheetItem cadLayout)
        {
            // Only the sheet name and its IsInitialized flag are carried into the view model.
            return new SheetViewModel(cadLayout.Name)
            {
                IsInitialized = cadLayout.IsInitialized
            };
        }
    }
}
