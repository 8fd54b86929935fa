/*
 * Contract that derives a LibraryItemStatus value for a single item view model in the list.
 */
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IItemViewModelStatusService
    {
        LibraryItemStatus GetItemStatus(LibraryItemViewModel item);
    }
}
