/*
 * Starts publishing from the main window, optionally through the publish options dialog. Execute
 * expects an object array with the window and its PluginViewModel. When configuration enables the
 * options form, a PublishOptionView is shown with the view model and the window, and
 * PublishOptionOkCommand later runs the execute command. Otherwise the execute command runs at
 * once with the same window and view model pair.
 */
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Std.Views;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Utils;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class ShowPublishOptionCommand : BaseCommand
    {
        private readonly ICfgService _cfgService;

        public ShowPublishOptionCommand(ICfgService cfgService)
        {
            _cfgService = cfgService;
        }

        public override void Execute(object parameter)
        {
            var paramList = (object[])parameter;
            var view = (Window)paramList.First(p => p is Window);
            var viewModel = (PluginViewModel)paramList.First(p => p is PluginViewModel);

            ExecuteInternal(view, viewModel);
        }

        private void ExecuteInternal(Window view, PluginViewModel viewModel)
        {
            if (_cfgService.IsDisplayPublishOptionsFormEnabled())
            {
                ComponentHelper.ShowWindow<PublishOptionView>(viewModel, view);
            }
            else
            {
                viewModel.ExecuteCommand.Execute(new object[] { view, viewModel });
            }
        }
    }
}
