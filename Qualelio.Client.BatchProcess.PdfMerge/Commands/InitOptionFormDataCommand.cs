/*
 * Command that loads the current local storage root from IOptionService into the option dialog's
 * LocalDataPath; ApplyOptionCommand writes it back.
 */
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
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
            if (parameter is OptionViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(OptionViewModel viewModel)
        {
            // Whatever the service returns, including null or empty, replaces the current value.
            viewModel.LocalDataPath = _optionsService.GetLocalStorageRoot();
        }
    }
}
