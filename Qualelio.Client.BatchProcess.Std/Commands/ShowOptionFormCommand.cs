/*
 * Opens the option dialog: whatever the parameter is, it shows a PluginOptionView with a
 * PluginOptionViewModel through ComponentHelper.
 */
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Std.Views;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Utils;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class ShowOptionFormCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            ComponentHelper.ShowWindow<PluginOptionView, PluginOptionViewModel>();
        }
    }
}
