/*
 * Adds library items to a view-model list, taking them either from the lookup service's current
 * list or from a list the caller passes in. Each item gets an extension check, is wrapped by the
 * view-model service, and is appended unless an item with the same path, ignoring case, is already
 * in the list. An InvalidAddFromQualelioException for one item is caught and recorded, so the loop
 * goes on and later valid items are still added. After every item has been tried, a single
 * InvalidAddListFromQualelioException carrying each failed item and its reason is thrown.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.BatchProcess.Wpf.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    public class LibraryItemListAddService : ILibraryItemListAddService
    {
        private readonly ILibraryItemLookupService _libraryItemLookupService;
        private readonly ILibraryItemViewModelService _itemViewModelService;
        private readonly IValidationService _validationService;

        public LibraryItemListAddService(ILibraryItemLookupService libraryItemLookupService, ILibraryItemViewModelService itemViewModelService, IValidationService validationService)
        {
            this._libraryItemLookupService = libraryItemLookupService;
            this._itemViewModelService = itemViewModelService;
            this._validationService = validationService;
        }

        public void AddListFromServer(IList<LibraryItemViewModel> targetList)
        {
            CheckHelper.CheckNull(targetList, "targetList");

            IList<ILibraryItem> selectedItems = _libraryItemLookupService.GetList();
            this.AddList(targetList, selectedItems);
        }

        public void AddList(IList<LibraryItemViewModel> targetList, IList<ILibraryItem> libraryItemList)
        {
            CheckHelper.CheckNull(targetList, "targetList");
            CheckHelper.CheckNull(libraryItemList, "libraryItemList");

            // Holds each rejected item with its reason, in input order.
            List<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> invalidItemList = new List<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>>();

            foreach (ILibraryItem item in libraryItemList)
            {
                try
                {
                    this.AddItem(targetList, item);
                }
                catch (InvalidAddFromQualelioException ex)
                {
                    invalidItemList.Add(Tuple.Create(item, ex.ErrorReason));
                }
            }

            // Throws only when at least one item failed; items added earlier in the loop stay in
            // targetList.
            ThrowInvalidAddException(invalidItemList);
        }

        private static void ThrowInvalidAddException(IList<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> invalidItemList)
        {
            if (invalidItemList.Count > 0)
            {
                throw new InvalidAddListFromQualelioException(invalidItemList);
            }
        }

        private void AddItem(IList<LibraryItemViewModel> targetList, ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(targetList, "targetList");
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            // The extension check runs before the view model is created and before the list is
            // touched.
            this.CheckItemStatusForAdd(targetList, libraryItem);

            LibraryItemViewModel itemViewModel = this._itemViewModelService.Create(libraryItem);

            // A false result from ItemListChangeHelper.Add becomes DuplicateInTarget; paths that
            // differ only in case, such as "/Docs/A.pdf" and "/docs/a.pdf", count as the same
            // item.
            if (!ItemListChangeHelper.Add(targetList, itemViewModel, (listedItem, newItem) => string.Equals(listedItem.LibraryItem.ServerRelativePath, newItem.LibraryItem.ServerRelativePath, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.DuplicateInTarget);
            }
        }

        private void CheckItemStatusForAdd(IList<LibraryItemViewModel> targetList, ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(targetList, "targetList");
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            this._validationService.CheckExtensionValid(libraryItem.ServerRelativePath);
        }
    }
}
