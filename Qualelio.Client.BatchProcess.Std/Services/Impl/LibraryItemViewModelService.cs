/*
 * Builds view models for library items and updates them once publishing is done. Create wraps the
 * item and runs Init, which copies the source status text, computes the status enum, and then
 * derives the info text, the new name and the parent server path from it. SetPublished marks a
 * view model Published. If the destination-file helper reports an access-denied error for the
 * item, it switches the view model back to Ready and shows that error instead.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class LibraryItemViewModelService : ILibraryItemViewModelService
    {
        private readonly ICfgService _cfgService;
        private readonly IItemViewModelStatusService _itemViewModelStatusService;
        private readonly IItemViewModelStatusTextService _itemViewModelStatusTextService;
        private readonly INameService _nameService;
        private readonly IItemParentService _itemParentService;
        
        public LibraryItemViewModelService(ICfgService cfgService,
            IItemViewModelStatusService itemViewModelStatusService,
            IItemViewModelStatusTextService itemViewModelStatusTextService,
            INameService nameService,
            IItemParentService itemParentService)
        {
            _cfgService = cfgService;
            _itemViewModelStatusService = itemViewModelStatusService;
            _itemViewModelStatusTextService = itemViewModelStatusTextService;
            _nameService = nameService;
            _itemParentService = itemParentService;
        }

        public LibraryItemViewModel Create(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, nameof(item));
            
            // Init needs LibraryItem to be set first, because every step reads from it.
            LibraryItemViewModel itemViewModel = new LibraryItemViewModel { LibraryItem = item };
            Init(itemViewModel);
            return itemViewModel;
        }

        public void SetPublished(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));
            
            itemViewModel.Status = LibraryItemStatus.Published;
            itemViewModel.LibraryItemStatus = _itemViewModelStatusTextService.GetPublishedStatus();
            itemViewModel.Info = _itemViewModelStatusTextService.GetStatus(itemViewModel.Status, new List<BatchProcessPropertyValue>());

            // A non-blank error text overrides the published state. Info gets the access-denied
            // message, Status goes back to Ready, and LibraryItemStatus takes the Ready text from
            // GetStatus instead of the published text.
            string destFileError = DestFileAccessDeniedHelper.GetDestFileAccessDeniedErrorText(itemViewModel.LibraryItem);
            if (!string.IsNullOrWhiteSpace(destFileError))
            {
                itemViewModel.Info = _itemViewModelStatusTextService.GetDestFileStatusAccessDeniedText(destFileError);
                itemViewModel.Status = LibraryItemStatus.Ready;
                itemViewModel.LibraryItemStatus = _itemViewModelStatusTextService.GetStatus(LibraryItemStatus.Ready, new List<BatchProcessPropertyValue>());
            }
        }
        
        private void Init(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));
            
            // Order matters: SetStatus must run before SetInfo and SetNewName, because both read
            // Status. SetLibraryItemStatus only copies text and does not depend on it.
            SetLibraryItemStatus(itemViewModel);
            SetStatus(itemViewModel);
            SetInfo(itemViewModel);
            SetNewName(itemViewModel);
            SetParentServerPath(itemViewModel);
        }

        private void SetNewName(LibraryItemViewModel itemViewModel)
        {
            // Only Ready items get a computed name. Any other status leaves Name as it was set
            // when the view model was created.
            if (IsValidItem(itemViewModel))
            {
                itemViewModel.Name = _nameService.GetItemName(itemViewModel.LibraryItem);
            }
        }

        private void SetStatus(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));
            
            // The status service gets the whole view model, so fields set earlier in Init, such as
            // LibraryItemStatus, are already in place when it runs.
            itemViewModel.Status = _itemViewModelStatusService.GetItemStatus(itemViewModel);
        }
        
        private void SetInfo(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));
            
            // The info text is computed from Status with an empty property-value list.
            itemViewModel.Info = _itemViewModelStatusTextService.GetStatus(itemViewModel.Status, new List<BatchProcessPropertyValue>());
        }

        private void SetLibraryItemStatus(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));
            
            // The source status field name comes from configuration, and its raw text value is
            // shown as the item's library status.
            string statusFieldName = _cfgService.GetSourceStatusFieldName();
            
            // If the item has no such field, LibraryItemStatus keeps the value it had when the
            // view model was created.
            if (itemViewModel.LibraryItem.FieldValueList.ContainsKey(statusFieldName))
            {
                itemViewModel.LibraryItemStatus = itemViewModel.LibraryItem.FieldValueList[statusFieldName];
            }
        }
        
        private static bool IsValidItem(LibraryItemViewModel item)
        {
            return item.Status == LibraryItemStatus.Ready;
        }
        
        private void SetParentServerPath(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));
            
            itemViewModel.ParentServerPath = _itemParentService.GetParentServerPath(itemViewModel.LibraryItem);
        }
    }
}
