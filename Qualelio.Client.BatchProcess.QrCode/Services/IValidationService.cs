/*
 * Checks file extensions and item status; CheckReadyToPublish vets the whole view model before
 * ExecuteCommand runs the batch.
 */
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface IValidationService {
        bool IsValidExtension(string path);

        bool IsValidStatus(ILibraryItem item);

        void CheckExtensionValid(string path);

        void CheckReadyToPublish(PluginViewModel viewModel);
    }
}
