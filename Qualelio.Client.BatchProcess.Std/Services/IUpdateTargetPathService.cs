/*
 * Updates target path state on a plugin view model, returning nothing.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface IUpdateTargetPathService {
        void UpdateTargetPath(PluginViewModel viewModel);
    }
}
