/*
 * Fills in the main window's localized texts. Execute accepts only a PluginViewModel, then sets
 * WindowTitle from the message service's form title for the init action and ProcessName from the
 * localization service's process name text.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class InitLocalizedTextCommand : BaseCommand
    {
        private readonly ILocalizationService _localizationService;
        private readonly IMsgService _msgService;

        public InitLocalizedTextCommand(ILocalizationService localizationService,
            IMsgService msgService)
        {
            _localizationService = localizationService;
            _msgService = msgService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            viewModel.WindowTitle = _msgService.CreateFormTitle("publish.init");
            viewModel.ProcessName = _localizationService.GetText("app.plugin.batchStd.processName");
        }
    }
}
