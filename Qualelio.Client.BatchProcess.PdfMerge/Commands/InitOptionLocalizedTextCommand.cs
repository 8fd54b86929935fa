/*
 * Command that sets the option dialog's window title by joining a common application title with a
 * localized action name. The common part is read inside a localization scope over MessageList's
 * resource manager. The action name is looked up with the service's normal GetText, after
 * BaseActionTextHelper turns the action code into a text key.
 */
using Qualelio.Client.BatchProcess.PdfMerge.Constants;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;
using Qualelio.Client.Locale;
using LocalizationScope = Qualelio.Client.Common.Wpf.Entities.LocalizationScope;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class InitOptionLocalizedTextCommand : BaseCommand
    {
        private readonly ILocalizationService _localizationService;

        public InitOptionLocalizedTextCommand(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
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
            viewModel.WindowTitle = CreateFormTitle("common.options");
        }

        #region [ ウィンドウタイトル ]

        private string CreateFormTitle(string actionCode)
        {
            using (LocalizationScope scope = _localizationService.CreateScope(MessageList.ResourceManager))
            {
                var commonPart = scope.GetText("app.title.common");
                // This runs inside the scope but uses _localizationService directly, not the
                // scope.
                var actionNamePart = CreateActionNameText(actionCode);
                // Example: a common part T and an action name N give "T - N".
                return commonPart + " - " + actionNamePart;
            }
        }

        private string CreateActionNameText(string actionCode)
        {
            CheckHelper.CheckNull(actionCode, nameof(actionCode));

            var nameTextCode = Common.UI.Util.BaseActionTextHelper.CreateActionNameTextCode(actionCode);
            return _localizationService.GetText(nameTextCode);
        }

        #endregion
    }
}
