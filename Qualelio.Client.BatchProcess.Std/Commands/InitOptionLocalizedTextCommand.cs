/*
 * Sets the option dialog's window title from localized text. For a PluginOptionViewModel
 * parameter, CreateFormTitle joins the common application title prefix and the localized action
 * name with " - ". CreateActionNameText turns the action code into a text code through
 * BaseActionTextHelper before looking that code up.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Commands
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
            if (parameter is PluginOptionViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginOptionViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            
            viewModel.WindowTitle = CreateFormTitle("common.options");
        }

        private string CreateFormTitle(string actionCode)
        {
            CheckHelper.CheckNull(actionCode, nameof(actionCode));

            // The prefix is read from the message resource list through a temporary scope, which
            // is disposed once the title is built, while the action name is looked up through the
            // service directly. A prefix P and an action name A give the title "P - A".
            using (var localizationScope = _localizationService.CreateScope(Locale.MessageList.ResourceManager))
            {
                var prefix = localizationScope.GetText("app.title.common");
                var actionNameText = CreateActionNameText(actionCode);

                return prefix + " - " + actionNameText;
            }
        }

        private string CreateActionNameText(string actionCode)
        {
            CheckHelper.CheckNull(actionCode, nameof(actionCode));

            var actionNameCode = BaseActionTextHelper.CreateActionNameTextCode(actionCode);
            return _localizationService.GetText(actionNameCode);
        }
    }
}
