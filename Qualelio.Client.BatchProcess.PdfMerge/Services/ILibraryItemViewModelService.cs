/*
 * Creates list view models for library items and marks one as published; ExecuteCommand calls
 * SetPublished after a successful run.
 */
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface ILibraryItemViewModelService
    {
        LibraryItemViewModel Create(ILibraryItem item);

        void SetPublished(LibraryItemViewModel itemViewModel);
    }
}
