/*
 * Handles OK in the publish options dialog. CanExecute enables the command only when at least one
 * output, editable format or PDF, is chosen. Execute closes the dialog and then starts the main
 * execute command with the dialog's owner window and the view model.
 */
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class PublishOptionOkCommand : BaseCommand
    {
        public override bool CanExecute(object parameter)
        {
            // A null parameter disables the command; otherwise the array must contain a
            // PluginViewModel, or First throws.
            if (parameter == null)
            {
                return false;
            }

            return CanExecuteInternal((PluginViewModel)((object[])parameter).First(p => p is PluginViewModel));
        }

        private static bool CanExecuteInternal(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));
            
            return viewModel.IsPublishEditableFormat || viewModel.IsPublishPdf;
        }

        public override void Execute(object parameter)
        {
            var paramList = (object[])parameter;
            var view = (Window)paramList.First(p => p is Window);

            ExecuteInternal((PluginViewModel)paramList.First(p => p is PluginViewModel), view);
        }

        private static void ExecuteInternal(PluginViewModel viewModel, Window view)
        {
            // The owner is read before Close so the execute command receives the parent window
            // rather than the closed dialog.
            var owner = view.Owner;

            view.Close();
            viewModel.ExecuteCommand.Execute(new object[] { owner, viewModel });
        }
    }
}
