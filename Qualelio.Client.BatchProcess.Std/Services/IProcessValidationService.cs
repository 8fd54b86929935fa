/*
 * Checks a whole plugin view model; the void result carries no verdict.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IProcessValidationService {
        void CheckReadyToPublish(PluginViewModel viewModel);
    }
}
