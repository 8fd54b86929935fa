/*
 * Command that fills the plugin window's title, process name and button captions from localized
 * texts. Each key is "app.plugin.batchMergePdf" plus a suffix; for example, ".button.add" gives
 * "app.plugin.batchMergePdf.button.add".
 */
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.PdfMerge.TextConstants.Action;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class InitLocalizedTextCommand : BaseCommand
    {
        private readonly ILocalizationService _localizationService;

        public InitLocalizedTextCommand(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public override void Execute(object parameter)
        {
            // Parameters that are not a PluginViewModel leave all texts unset.
            if (parameter is PluginViewModel viewModel)
            {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel)
        {
            viewModel.WindowTitle = _localizationService.GetText(TextConstants.App.Base.Key + ".windowTitle");
            // ExecuteCommand uses ProcessName as the action name in its start confirmation and
            // success messages, so this command must run before ExecuteCommand.
            viewModel.ProcessName = _localizationService.GetText(TextConstants.App.Base.Key + ".processName");

            viewModel.TxtAdd = _localizationService.GetText(TextConstants.App.Base.Key + ".button.add");
            viewModel.TxtDelete = _localizationService.GetText(TextConstants.App.Base.Key + ".button.delete");
            viewModel.TxtDeleteAll = _localizationService.GetText(TextConstants.App.Base.Key + ".button.deleteAll");
            viewModel.TxtExecute = _localizationService.GetText(TextConstants.App.Base.Key + ".button.execute");
        }
    }
}
