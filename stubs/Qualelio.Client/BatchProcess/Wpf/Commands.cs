// Stand-in for the Qualelio batch-process framework's window commands (home, cancel, closing).
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Wpf.Commands
{
    public class GoHomeCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            (parameter as Window ?? Application.Current.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive))?.Close();
        }
    }

    public class CancelExecuteCommand : BaseCommand
    {
        private readonly ProgressCancellationService _progressCancellationService;

        public CancelExecuteCommand(ProgressCancellationService progressCancellationService)
        {
            _progressCancellationService = progressCancellationService;
        }

        public override void Execute(object parameter)
        {
            _progressCancellationService.Current?.Cancel();
        }
    }

    public class ProcessWindowClosingCommand : BaseCommand
    {
        private readonly IMsgDialogService _msgDialogService;
        private readonly ILocalizationService _localizationService;

        public ProcessWindowClosingCommand(IMsgDialogService msgDialogService, ILocalizationService localizationService)
        {
            _msgDialogService = msgDialogService;
            _localizationService = localizationService;
        }

        public bool IsConfDialogSkipped { get; set; }

        public override void Execute(object parameter)
        {
            var args = parameter as CancelEventArgs;
            if (args != null && !IsConfDialogSkipped
                && _msgDialogService.ShowMsgDialogQuestion(_localizationService.GetText("app.msg.window.close.conf")) != MessageBoxResult.Yes)
            {
                args.Cancel = true;
            }
        }
    }
}
