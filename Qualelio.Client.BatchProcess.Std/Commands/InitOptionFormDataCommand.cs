/*
 * Loads the current option values into the option dialog's view model. For a PluginOptionViewModel
 * parameter it copies the local storage root, the AutoCAD path and the LSP file path from the
 * option service into the matching properties; other parameters are ignored.
 */
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class InitOptionFormDataCommand : BaseCommand
    {
        private readonly IOptionService _optionsService;

        public InitOptionFormDataCommand(IOptionService optionsService)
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
            viewModel.LocalDataPath = _optionsService.GetLocalStorageRoot();
            viewModel.AutoCadPath = _optionsService.GetAutoCadPath();
            viewModel.LspPath = _optionsService.GetLspFilePath();
        }
    }
}
