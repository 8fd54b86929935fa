/*
 * Fills the plugin view model's publish options from configuration (separate PDF, copy enabled and
 * attribute sync) and then restores the saved view model state. Restore runs last, so any of these
 * properties that it restores overrides the configured value. ExecuteCommand saves through the
 * same serialize service at every publish.
 */
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class InitPublishOptionCommand : BaseCommand
    {
        private readonly ICfgService _cfgService;
        private readonly IViewModelSerializeService _viewModelSerializeService;

        public InitPublishOptionCommand(ICfgService cfgService,IViewModelSerializeService viewModelSerializeService)
        {
            _cfgService = cfgService;
            _viewModelSerializeService = viewModelSerializeService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            viewModel.IsSeparatePdf = _cfgService.IsSeparatePdf();
            viewModel.IsCreateCopyEnabled = _cfgService.IsCreateCopyEnabled();
            viewModel.IsSyncAttr = _cfgService.IsSyncAttr();

            _viewModelSerializeService.Restore(viewModel);
        }
    }
}
