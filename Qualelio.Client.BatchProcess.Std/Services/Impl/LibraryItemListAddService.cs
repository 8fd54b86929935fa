/*
 * Adds library items to a target list of item view models, taken either from a caller-supplied
 * list or from the lookup service. Each item is validated, wrapped in a view model and handed to
 * the list helper, with server paths compared ignoring case. Rejected items do not stop the loop;
 * their reasons are gathered and thrown together after every item has been tried.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.BatchProcess.Wpf.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    public class LibraryItemListAddService : ILibraryItemListAddService
    {
        private readonly ILibraryItemLookupService _libraryItemLookupService;
        private readonly IItemValidationService _itemValidationService;
        private readonly ILibraryItemViewModelService _itemViewModelService;

        public LibraryItemListAddService(
            ILibraryItemLookupService libraryItemLookupService,
            IItemValidationService itemValidationService,
            
            ILibraryItemViewModelService itemViewModelService)
        {
            _libraryItemLookupService = libraryItemLookupService;
            _itemValidationService = itemValidationService;
            _itemViewModelService = itemViewModelService;
        }

        public void AddListFromServer(IList<LibraryItemViewModel> targetList)
        {
            CheckHelper.CheckNull(targetList, "targetList");

            // The whole lookup result goes through the same per-item validation as a
            // caller-supplied list.
            var itemList = _libraryItemLookupService.GetList();
            AddItemList(targetList, itemList);
        }

        public void AddItemList(IList<LibraryItemViewModel> targetList, IList<ILibraryItem> libraryItemList)
        {
            CheckHelper.CheckNull(targetList, "targetList");
            CheckHelper.CheckNull(libraryItemList, "libraryItemList");

            var invalidItemList = new List<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>>();

            foreach (var libraryItem in libraryItemList)
            {
                // Only InvalidAddFromQualelioException is caught; any other exception ends the
                // loop at once, with no aggregated report.
                try
                {
                    AddItem(targetList, libraryItem);
                }
                catch (InvalidAddFromQualelioException ex)
                {
                    invalidItemList.Add(Tuple.Create(libraryItem, ex.ErrorReason));
                }
            }

            // Thrown after the loop, so accepted items have already been handled when the caller
            // learns which were rejected. For example, three items with one bad extension give one
            // entry with reason UnsupportedExtension.
            ThrowInvalidAddException(invalidItemList);
        }

        private static void ThrowInvalidAddException(
            IList<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> invalidItemList)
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

            // Validation runs before the view model is created, so a rejected item never gets one.
            CheckItemStatusForAdd(targetList, libraryItem);

            var itemViewModel = _itemViewModelService.Create(libraryItem);
            const StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
            // A false result from the helper is treated as an existing entry with the same server
            // path, ignoring case, and reported as DuplicateInTarget.
            if (!ItemListChangeHelper.Add(targetList, itemViewModel,
                                          (existing, added) => string.Equals(
                                              existing.LibraryItem.ServerRelativePath,
                                              added.LibraryItem.ServerRelativePath, comparisonType)))
            {
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.DuplicateInTarget);
            }
        }

        private void CheckItemStatusForAdd(IList<LibraryItemViewModel> targetList, ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(targetList, "targetList");
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            // Checks run in this order and stop at the first failure, so each rejected item
            // carries a single reason; CheckParent compares against the first entry of targetList.
            _itemValidationService.CheckValidExtension(libraryItem.ServerRelativePath);
            _itemValidationService.CheckParentContentType(libraryItem);
            _itemValidationService.CheckParent(targetList, libraryItem);
        }
    }
}
