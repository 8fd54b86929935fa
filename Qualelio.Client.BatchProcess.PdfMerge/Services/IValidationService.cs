/*
 * Extension checks plus a publish-readiness check; ExecuteCommand calls CheckReadyToPublish first,
 * inside its exception handling.
 */
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IValidationService
    {
        bool IsValidExtension(string path);

        void CheckReadyToPublish(PluginViewModel viewModel);

        void CheckExtensionValid(string path);
    }
}
