/*
 * Saves the local data path from the options form as the local storage root. OkOptionCommand calls
 * the view model's ApplyOptionCommand before it closes the options window.
 */
using System;
using Qualelio.Client.BatchProcess.QrCode.Services;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class ApplyOptionCommand:BaseCommand {
        private readonly IOptionService _optionService;
        private readonly IExceptionHandlerAggregatorService _exceptionHandlerAggregatorService;

        public ApplyOptionCommand(IOptionService optionService,
                                  IExceptionHandlerAggregatorService exceptionHandlerAggregatorService) {
            _optionService = optionService;
            _exceptionHandlerAggregatorService = exceptionHandlerAggregatorService;
        }

        public override void Execute(object parameter) {
            // Unlike AddCommand, the type check sits inside the try, so any failure here,
            // including one in the option service, reaches the exception handler.
            try {
                var viewModel = parameter as OptionViewModel;
                if (viewModel != null) {
                    ExecuteInternal(viewModel);
                }
            }
            catch (Exception ex) {
                _exceptionHandlerAggregatorService.Process(this, ex);
            }
        }

        private void ExecuteInternal(OptionViewModel viewModel) {
            // The path is passed on as it is, so whatever the form holds, an empty value included,
            // reaches the option service.
            _optionService.SetLocalStorageRoot(viewModel.LocalDataPath);
        }
    }
}
