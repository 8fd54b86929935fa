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
           _localizationService.GetText("app.plugin.batchStd.header.local.storage.path");
            var path = SystemDialogHelper.ShowOpenFileDialogAsSingle(string.Empty, string.Empty, string.Empty);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            viewModel.AutoCadPath = path;
        }

    }
}
