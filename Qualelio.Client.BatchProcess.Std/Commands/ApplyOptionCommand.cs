/*
 * Pushes the options dialog's edited values into the option service, first the local storage root
 * and then the AutoCAD and LSP paths as one pair. Parameters other than a PluginOptionViewModel
 * are ignored.
 */
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class ApplyOptionCommand : BaseCommand
    {
        private readonly IOptionService _optionsService;

        public ApplyOptionCommand(IOptionService optionsService)
        {
            _optionsService = optionsService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is PluginOptionViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginOptionViewModel viewModel)
        {
            // Values go through unchecked, so an empty path reaches the service as it is.
            _optionsService.SetLocalStorageRoot(viewModel.LocalDataPath);
            _optionsService.SetAutoCadSettings(viewModel.AutoCadPath, viewModel.LspPath);
        }
    }
}
