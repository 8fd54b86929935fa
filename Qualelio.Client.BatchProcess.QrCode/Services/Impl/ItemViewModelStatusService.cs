/*
 * Decides the readiness status of one item view model by applying three checks in a fixed order.
 * The checks are file extension, then item status, then property values. The first failing check
 * decides the result, so an item with both a bad extension and a bad status reports
 * InvalidExtension.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    public class ItemViewModelStatusService : IItemViewModelStatusService
    {
        private readonly IItemPropertyService _itemPropertyService;
        private readonly IValidationService _validationService;

        public ItemViewModelStatusService(IItemPropertyService itemPropertyService, IValidationService validationService)
        {
            _itemPropertyService = itemPropertyService;
            _validationService = validationService;
        }

        public LibraryItemStatus GetItemStatus(LibraryItemViewModel item)
        {
            CheckHelper.CheckNull(item, nameof(item));

            if (!_validationService.IsValidExtension(item.LibraryItem.ServerRelativePath))
            {
                return LibraryItemStatus.InvalidExtension;
            }

            if (!_validationService.IsValidStatus(item.LibraryItem))
            {
                return LibraryItemStatus.InvalidStatus;
            }

            // When this call returns true, the item is marked MissingPropertyValue. Otherwise,
            // having passed the two earlier checks, it is Ready.
            if (_itemPropertyService.IsRequiredPropertyNotEmpty(item.PropertyValueList))
            {
                return LibraryItemStatus.MissingPropertyValue;
            }

            return LibraryItemStatus.Ready;
        }
    }
}
