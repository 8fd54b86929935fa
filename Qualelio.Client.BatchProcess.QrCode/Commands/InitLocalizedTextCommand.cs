/*
 * Fills in the plugin window's title and its process name from localized text when run with a
 * PluginViewModel; other parameters are ignored.
 */
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.QrCode.TextConstants.App;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class InitLocalizedTextCommand:BaseCommand {
        private readonly ILocalizationService _localizationService;
        private readonly IMsgService _msgService;

        public InitLocalizedTextCommand(ILocalizationService localizationService,
                                        IMsgService msgService) {
            _localizationService = localizationService;
            _msgService = msgService;
        }

        public override void Execute(object parameter) {
            var viewModel = parameter as PluginViewModel;
            if (viewModel != null) {
                ExecuteInternal(viewModel);
            }
        }

        /// <summary>
        /// The process name set here is the label that ExecuteCommand passes to its start question
        /// and success message.
        /// </summary>
        private void ExecuteInternal(PluginViewModel viewModel) {
            //ウィンドウタイトル
            viewModel.WindowTitle = _msgService.CreateFormTitle("publish.init");

            // プラグイン名
            viewModel.ProcessName = _localizationService.GetText(Plugin.ProcessName);
        }
    }
}
