/*
 * Command for the option dialog's OK button. It finds the Window and the OptionViewModel by type
 * in its object-array parameter, runs the view model's ApplyOptionCommand, then closes the window.
 */
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class OkOptionCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            var args = (object[])parameter;
            var view = (Window)args.First(p => p is Window);

            ExecuteInternal((OptionViewModel)args.First(p => p is OptionViewModel), view);
        }

        private static void ExecuteInternal(OptionViewModel viewModel, Window view)
        {
            // Without an apply command, the window stays open and nothing is saved.
            if (viewModel.ApplyOptionCommand != null)
            {
                viewModel.ApplyOptionCommand.Execute(viewModel);
                view.Close();
            }
        }
    }
}
