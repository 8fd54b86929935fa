/*
 * Declares how a row's library-item status is worked out from its view model.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode.Services
{
    public interface IItemViewModelStatusService
    {
        LibraryItemStatus GetItemStatus(LibraryItemViewModel item);
    }
}
