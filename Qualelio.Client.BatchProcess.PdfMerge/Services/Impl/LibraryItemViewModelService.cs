/*
 * Builds and updates the view model for each item. Create wraps a library item and fills in its
 * status, info text and revision, in that order. SetPublished later moves an item to AfterPublish
 * and sets the published text. Status comes from the status service, info text comes from the
 * status-text service based on that status, and revision comes from the item's field values under
 * the configured revision field name.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class LibraryItemViewModelService : ILibraryItemViewModelService
    {
        private readonly IItemViewModelStatusService _itemViewModelStatusService;
        private readonly IItemViewModelStatusTextService _itemViewModelStatusTextService;
        private readonly ICfgService _cfgService;

        public LibraryItemViewModelService(IItemViewModelStatusTextService itemViewModelStatusTextService, IItemViewModelStatusService itemViewModelStatusService,ICfgService cfgService)
        {
            this._itemViewModelStatusTextService = itemViewModelStatusTextService;
            this._itemViewModelStatusService = itemViewModelStatusService;
            this._cfgService = cfgService;
        }

        public LibraryItemViewModel Create(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            LibraryItemViewModel model = new LibraryItemViewModel() { LibraryItem = item };

            this.Init(model);

            return model;
        }

        public void SetPublished(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, "itemViewModel");

            itemViewModel.Status = LibraryItemStatus.AfterPublish;
            // LibraryItemStatus holds display text, separate from the Status enum set just above.
            itemViewModel.LibraryItemStatus = this._itemViewModelStatusTextService.GetPublishedStatus();
            // Info is derived from the AfterPublish status just set, with an empty property list.
            itemViewModel.Info = this._itemViewModelStatusTextService.GetStatus(itemViewModel.Status, new List<BatchProcessPropertyValue>());
        }

        private void Init(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, "itemViewModel");

            // SetInfo reads Status, so SetStatus has to run first.
            this.SetStatus(itemViewModel);
            this.SetInfo(itemViewModel);
            this.SetRevision(itemViewModel);
        }

        private void SetStatus(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, "itemViewModel");

            itemViewModel.Status = this._itemViewModelStatusService.GetItemStatus(itemViewModel);
        }

        private void SetInfo(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, "itemViewModel");

            itemViewModel.Info = this._itemViewModelStatusTextService.GetStatus(itemViewModel.Status,new List<BatchProcessPropertyValue>());
        }

        private void SetRevision(LibraryItemViewModel itemViewModel)
        {
            CheckHelper.CheckNull(itemViewModel, "itemViewModel");

            string revisionFieldStaticName = this._cfgService.GetRevisionFieldStaticName();
            // When the item has no value under the configured field name, Revision is left as it
            // was, which is null for a new view model.
            if (itemViewModel.LibraryItem.FieldValueList.ContainsKey(revisionFieldStaticName))
            {
                itemViewModel.Revision = itemViewModel.LibraryItem.FieldValueList[revisionFieldStaticName];
            }
        }
    }
}
