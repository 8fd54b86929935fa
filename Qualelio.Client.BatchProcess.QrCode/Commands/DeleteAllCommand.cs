/*
 * Empties the whole item list after the user answers a standard confirmation message. Unlike the
 * other list commands it has no exception handler, so a failure in the message or dialog service
 * reaches the caller.
 */
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.QrCode.Commands {
    public class DeleteAllCommand:BaseCommand {
        private readonly IMsgService _msgService;
        private readonly IMsgDialogService _msgDialogService;

        public DeleteAllCommand(IMsgService msgService,
                                IMsgDialogService msgDialogService) {
            _msgService = msgService;
            _msgDialogService = msgDialogService;
        }

        public override void Execute(object parameter) {
            var viewModel = parameter as PluginViewModel;
            if (viewModel != null) {
                ExecuteInternal(viewModel);
            }
        }

        private void ExecuteInternal(PluginViewModel viewModel) {
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            string confirmMsg = _msgService.CreateMsgConfStd("publish.delete.all");

            // Any answer other than Yes leaves the list untouched.
            if (_msgDialogService.ShowMsgDialogQuestion(confirmMsg) == System.Windows.MessageBoxResult.Yes) {
                viewModel.ItemList.Clear();
            }
        }
    }
}
