/*
 * Sets the options window title to the application title and a localized action name joined by a
 * hyphen.
 */
using Qualelio.Client.Locale;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Entities;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class InitOptionLocalizedTextCommand:BaseCommand {
        private readonly ILocalizationService _localizationService;

        public InitOptionLocalizedTextCommand(ILocalizationService localizationService) {
            _localizationService = localizationService;
        }

        public override void Execute(object parameter) {
            var viewModel = parameter as OptionViewModel;
            if (viewModel != null) {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(OptionViewModel viewModel) {
            //ウィンドウタイトル
            viewModel.WindowTitle = CreateFormTitle("common.options");
        }

        private string CreateFormTitle(string actionCode) {
            // The project name is read in a scope bound to the shared MessageList resources, while
            // the action name uses the service's own lookup. The scope is disposed once the title
            // is built.
            using (LocalizationScope scope = _localizationService.CreateScope(MessageList.ResourceManager)) {
                string projectNameText = scope.GetText("app.title.common");
                string actionNameText = CreateActionNameText(actionCode);

                // For example, the texts App and Options give App - Options.
                return projectNameText + " - " + actionNameText;
            }
        }

        private string CreateActionNameText(string actionCode) {
            CheckHelper.CheckNull(actionCode, nameof(actionCode));

            // The action code, here common.options, is turned into a lookup key by
            // BaseActionTextHelper before it is translated.
            string key = BaseActionTextHelper.CreateActionNameTextCode(actionCode);
            return _localizationService.GetText(key);
        }
    }
}
