/*
 * Builds and fills view models for library items. It copies the raw status and revision fields,
 * builds the property value list, then works out the readiness status, the info text and the
 * parent server path. Create runs these steps in a fixed order through Init. SetPublished later
 * overwrites the status, the status text and the info text once an item has been published. The
 * status and revision field names are read from the shared configuration service on each call.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class LibraryItemViewModelService : ILibraryItemViewModelService
    {
        private readonly IItemParentService _itemParentService;
        private readonly IItemPropertyService _itemPropertyService;
        private readonly IItemViewModelStatusTextService _itemViewModelStatusTextService;
        private readonly IItemViewModelStatusService _itemViewModelStatusService;

        /// <summary>
        /// Resolved by name from the Spring factory every time it is read.
        /// </summary>
        private static Qualelio.Client.Common.Service.ICfgService CfgService
        {
            get { return Qualelio.Client.BatchProcess.Utils.SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>("CfgService"); }
        }

        public LibraryItemViewModelService(IItemParentService itemParentService, IItemPropertyService itemPropertyService,
                                           IItemViewModelStatusTextService itemViewModelStatusTextService,
                                           IItemViewModelStatusService itemViewModelStatusService)
        {
            _itemParentService = itemParentService;
            _itemPropertyService = itemPropertyService;
            _itemViewModelStatusTextService = itemViewModelStatusTextService;
            _itemViewModelStatusService = itemViewModelStatusService;
        }

        public LibraryItemViewModel Create(ILibraryItem item)
        {
            var result = new LibraryItemViewModel() { LibraryItem = item };
            Init(result);
            return result;
        }

        public void SetPublished(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            itemViewModel.Status = LibraryItemStatus.Published;
            itemViewModel.LibraryItemStatus = _itemViewModelStatusTextService.GetPublishedStatus();
            itemViewModel.Info = _itemViewModelStatusTextService.GetStatus(itemViewModel.Status, itemViewModel.PropertyValueList);
        }

        /// <summary>
        /// Order matters here. SetStatus reads the property value list, so it must run after
        /// SetPropertyValueList. SetInfo reads both the status and the list, so it must run last of
        /// the three.
        /// </summary>
        private void Init(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            SetLibraryItemStatus(itemViewModel);
            SetRevision(itemViewModel);
            SetPropertyValueList(itemViewModel);
            SetStatus(itemViewModel);
            SetInfo(itemViewModel);
            SetParentServerPath(itemViewModel);
        }

        private void SetParentServerPath(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            itemViewModel.ParentServerPath = _itemParentService.GetParentServerPath(itemViewModel.LibraryItem);
        }

        private void SetStatus(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            // Status is derived from the view model's current state, including PropertyValueList.
            itemViewModel.Status = _itemViewModelStatusService.GetItemStatus(itemViewModel);
        }

        private void SetInfo(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            // The info text depends on the status just computed and on the property values.
            itemViewModel.Info = _itemViewModelStatusTextService.GetStatus(itemViewModel.Status, itemViewModel.PropertyValueList);
        }

        private void SetPropertyValueList(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            // Clearing first means a repeated call replaces the properties instead of appending
            // duplicates.
            itemViewModel.PropertyValueList.Clear();
            // An empty list is passed as the first argument, so values come only from this single
            // item.
            foreach (var propertyValue in _itemPropertyService.CreateItemPropertyValueList(new List<ILibraryItem>(), itemViewModel.LibraryItem))
            {
                itemViewModel.PropertyValueList.Add(propertyValue);
            }
        }

        private static void SetRevision(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            String revisionFieldName = GetRevisionFieldName();
            // When the item has no such field, Revision keeps whatever value it already had.
            if (itemViewModel.LibraryItem.FieldValueList.ContainsKey(revisionFieldName))
            {
                itemViewModel.Revision = itemViewModel.LibraryItem.FieldValueList[revisionFieldName];
            }
        }

        private static void SetLibraryItemStatus(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, nameof(itemViewModel));

            String statusFieldName = GetStatusFieldName();
            // The raw status text is copied only when the item carries the configured status
            // field. Otherwise LibraryItemStatus is left untouched.
            if (itemViewModel.LibraryItem.FieldValueList.ContainsKey(statusFieldName))
            {
                itemViewModel.LibraryItemStatus = itemViewModel.LibraryItem.FieldValueList[statusFieldName];
            }
        }

        private static String GetStatusFieldName()
        {
            // Reads the same configuration key as GetStatusFieldName in the QR code configuration
            // service.
            return CfgService.GetAsString("Workflow.Item.Field.Status", String.Empty);
        }

        private static String GetRevisionFieldName()
        {
            return CfgService.GetAsString("Workflow.Item.Field.Revision", String.Empty);
        }
    }
}
