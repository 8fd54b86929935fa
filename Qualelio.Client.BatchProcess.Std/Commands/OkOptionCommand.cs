/*
 * Confirms the option dialog. Execute expects an object array holding the dialog window and its
 * PluginOptionViewModel; it runs the view model's ApplyOptionCommand and then closes the window.
 */
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class OkOptionCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            var paramList = (object[])parameter;
            var view = (Window)paramList.First(p => p is Window);

            ExecuteInternal((PluginOptionViewModel)paramList.First(p => p is PluginOptionViewModel), view);
        }

        private static void ExecuteInternal(PluginOptionViewModel viewModel, Window view)
        {
            // When no apply command is set, the window stays open and nothing is applied.
            if (viewModel.ApplyOptionCommand != null)
            {
                viewModel.ApplyOptionCommand.Execute(viewModel);
                view.Close();
            }
        }
    }
}
