/*
 * Adds library items to a list of view models, either from a given list or from the server lookup.
 * Each item is checked for a valid extension, wrapped in a view model, and added unless an entry
 * with the same server path is already there. Failures reported as InvalidAddFromQualelioException
 * are collected per item, so one bad item does not stop the rest. After the loop, one
 * InvalidAddListFromQualelioException carries every failed item with its reason.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.BatchProcess.Wpf.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    public class LibraryItemListAddService : ILibraryItemListAddService
    {
        private readonly ILibraryItemViewModelService _itemViewModelService;
        private readonly ILibraryItemLookupService _libraryItemLookupService;
        private readonly IValidationService _validationService;

        public LibraryItemListAddService(ILibraryItemViewModelService itemViewModelService
                                                          , ILibraryItemLookupService libraryItemLookupService
                                                           , IValidationService validationService)
        {
            _itemViewModelService = itemViewModelService;
            _libraryItemLookupService = libraryItemLookupService;
            _validationService = validationService;
        }

        public void AddListFromServer(IList<LibraryItemViewModel> targetList)
        {
            CheckHelper.CheckNull(targetList, nameof(targetList));
            IList<ILibraryItem> libraryItemList = _libraryItemLookupService.GetList();
            AddItemList(targetList, libraryItemList);
        }

        public void AddItemList(IList<LibraryItemViewModel> targetList, IList<ILibraryItem> libraryItemList)
        {
            CheckHelper.CheckNull(targetList, nameof(targetList));
            CheckHelper.CheckNull(libraryItemList, nameof(libraryItemList));
            var invalidItemList = new List<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>>();
            
            // Items that pass stay in targetList even when the method later throws for others. An
            // exception of any other type escapes immediately and ends the loop.
            foreach (ILibraryItem item in libraryItemList)
            {
                try
                {
                    AddItem(targetList, item);
                }
                catch (InvalidAddFromQualelioException ex)
                {
                    invalidItemList.Add(Tuple.Create(item, ex.ErrorReason));
                }
            }

            // This throws only after every item has been tried, and only when at least one failed.
            ThrowInvalidAddException(invalidItemList);
        }

        /// <summary>
        /// Returns normally for an empty list. Otherwise it throws with every collected item and
        /// reason pairing.
        /// </summary>
        private static void ThrowInvalidAddException(IList<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> invalidItemList)
        {
            if (invalidItemList.Count > 0)
            {
                throw new InvalidAddListFromQualelioException(invalidItemList);
            }
        }

        private void AddItem(IList<LibraryItemViewModel> targetList, ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(targetList, nameof(targetList));
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            // This check runs before the view model is created, so a rejected extension skips the
            // setup that Create performs.
            _validationService.CheckExtensionValid(libraryItem.ServerRelativePath);

            LibraryItemViewModel item = _itemViewModelService.Create(libraryItem);

            // The comparer ignores case on the server path, so "/Docs/A.pdf" and "/docs/a.pdf"
            // count as the same item.
            Boolean itemAdded = ItemListChangeHelper.Add(targetList,
                                                                    item,
                                                                    (LibraryItemViewModel model, LibraryItemViewModel itemViewModel)
                                                                        => String.Equals(model.LibraryItem.ServerRelativePath, itemViewModel.LibraryItem.ServerRelativePath, StringComparison.OrdinalIgnoreCase));
            
            if (!itemAdded)
            {
                // A false result from the helper is reported as a duplicate, and the caller
                // records it against this item.
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.DuplicateInTarget);
            }
        }
    }
}
