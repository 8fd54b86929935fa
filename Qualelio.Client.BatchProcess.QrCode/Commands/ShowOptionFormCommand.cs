/*
 * Opens the options window with its view model through ComponentHelper and ignores the command
 * parameter.
 */
using Qualelio.Client.BatchProcess.QrCode.Views;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Utils;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class ShowOptionFormCommand:BaseCommand {
        public override void Execute(object parameter) {
            ComponentHelper.ShowWindow<OptionView, ViewModels.OptionViewModel>();
        }
    }
}
