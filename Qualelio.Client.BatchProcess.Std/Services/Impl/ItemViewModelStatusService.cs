/*
 * Gives each item one display status by running validations in a fixed order and returning the
 * first that applies.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    public class ItemViewModelStatusService : IItemViewModelStatusService
    {
        private readonly IItemValidationService _itemValidationService;

        public ItemViewModelStatusService(IItemValidationService itemValidationService)
        {
            _itemValidationService = itemValidationService;
        }

        public LibraryItemStatus GetItemStatus(LibraryItemViewModel item)
        {
            // Order matters: an unsupported extension outranks everything, and a published status
            // is reported before approval is checked. For example, a .txt item with a published
            // status reports InvalidExtension unless .txt is configured.
            if (!_itemValidationService.IsValidExtension(item.LibraryItem.ServerRelativePath))
            {
                return LibraryItemStatus.InvalidExtension;
            }
            if (_itemValidationService.IsPublishedStatus(item))
            {
                return LibraryItemStatus.Published;
            }
            if (!_itemValidationService.IsValidStatus(item))
            {
                return LibraryItemStatus.InvalidStatusValue;
            }
            return LibraryItemStatus.Ready;
        }
    }
}
