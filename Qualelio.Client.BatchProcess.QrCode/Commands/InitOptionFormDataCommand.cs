/*
 * Loads the stored local storage root into the options view model so the form opens showing it;
 * ApplyOptionCommand writes it back.
 */
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class InitOptionFormDataCommand:BaseCommand {
        private readonly IOptionService _optionService;

        public InitOptionFormDataCommand(IOptionService optionService) {
            _optionService = optionService;
        }

        public override void Execute(object parameter) {
            // Does nothing for any parameter that is not an OptionViewModel.
            var viewModel = parameter as OptionViewModel;
            if (viewModel != null) {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(OptionViewModel viewModel) {
            viewModel.LocalDataPath = _optionService.GetLocalStorageRoot();
        }
    }
}
