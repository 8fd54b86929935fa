/*
 * Decides an item's first status from its path alone: an item whose ServerRelativePath fails the
 * validation service's extension check gets AddErrorPdfCheckOut, and any other item gets Ready.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class ItemViewModelStatusService : IItemViewModelStatusService
    {
        private readonly IValidationService _validationService;

        public ItemViewModelStatusService(IValidationService validationService)
        {
            this._validationService = validationService;
        }

        public LibraryItemStatus GetItemStatus(LibraryItemViewModel item)
        {
            // Only the extension is looked at; no other state of the item or the list affects the
            // result.
            if (!_validationService.IsValidExtension(item.LibraryItem.ServerRelativePath))
            {
                return LibraryItemStatus.AddErrorPdfCheckOut;
            }

            return LibraryItemStatus.Ready;
        }
    }
}
