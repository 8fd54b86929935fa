/*
 * Lets the user pick a folder for local data in a system folder dialog and writes the choice into
 * the options view model. The dialog caption is localized text. Errors from the dialog or the text
 * lookup go to the exception handler.
 */
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class BrowseLocalDataPathCommand:BaseCommand {
        private readonly ILocalizationService _localizationService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;

        public BrowseLocalDataPathCommand(ILocalizationService localizationService,
                                          IExceptionHandlerAggregatorService exceptionHandlerAggregatorService) {
            _localizationService = localizationService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
        }

        public override void Execute(object parameter) {
            try {
                var viewModel = parameter as OptionViewModel;
                if (viewModel != null) {
                    ExecuteInternal(viewModel);
                }
            }
            catch (System.Exception ex) {
                _exceptionHandlerAggregatorService.Process(this, ex);
            }
        }

        private void ExecuteInternal(OptionViewModel viewModel) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            string dataPath = SystemDialogHelper.ShowSelectFolderDialog(
                _localizationService.GetText("app.plugin.batchQrCode.header.local.storage.path")
            );

            // A null or empty result returns early and leaves the current LocalDataPath unchanged.
            if (string.IsNullOrEmpty(dataPath)) {
                return;
            }

            // Only the view model is updated here; saving the path as the storage root is left to
            // ApplyOptionCommand.
            viewModel.LocalDataPath = dataPath;
        }
    }
}
