/*
 * Applies the options and closes the options window in one step.
 */
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class OkOptionCommand:BaseCommand {
        public override void Execute(object parameter) {
            // Expects an object array that contains the Window and the OptionViewModel; any other
            // shape throws.
            object[] paramList = (object[])parameter;

            Window window = (Window)paramList.First(p => p is Window);
            OptionViewModel viewModel = (OptionViewModel)paramList.First(p => p is OptionViewModel);

            ExecuteInternal(viewModel,window);
        }

        private static void ExecuteInternal(OptionViewModel viewModel,
                                            Window window) {
            // Without an apply command the window stays open and nothing is saved.
            if (viewModel.ApplyOptionCommand != null) {
                viewModel.ApplyOptionCommand.Execute(viewModel);
                window.Close();
            }
        }
    }
}
