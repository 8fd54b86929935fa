/*
 * Shows a single-file open dialog titled with localized text and stores the chosen file as the
 * AutoCAD path on the options view model. The option service only receives it later, when
 * ApplyOptionCommand runs with the same view model.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class BrowseAutoCadPathCommand : BaseCommand
    {
        private readonly ILocalizationService _localizationService;

        public BrowseAutoCadPathCommand(ILocalizationService localizationService)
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
            var path = SystemDialogHelper.ShowOpenFileDialogAsSingle(_localizationService.GetText("app.label.options.autocad.path.group"), string.Empty, string.Empty);
            // A cancelled dialog gives null or empty, and the current AutoCAD path is kept.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            viewModel.AutoCadPath = path;
        }

    }
}
