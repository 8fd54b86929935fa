// Stand-in for the Qualelio batch-process framework's dialogs: plain WPF message boxes and a plain progress window.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.UI.UIManager;
using Qualelio.Client.Common.Util;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Wpf.Services
{
    public interface IProgressActionService
    {
        Task Process(Window parentWindow, IReadOnlyList<KeyValuePair<Action, string>> actionList, CancellationTokenSource cancellationTokenSource);
        Task Rollback(Window parentWindow, IReadOnlyList<KeyValuePair<Action, string>> actionList);
    }

    public class ProgressActionService : IProgressActionService
    {
        private readonly ILocalizationService _localizationService;
        private readonly ProgressCancellationService _progressCancellationService;

        public ProgressActionService(ILocalizationService localizationService, ProgressCancellationService progressCancellationService)
        {
            _localizationService = localizationService;
            _progressCancellationService = progressCancellationService;
        }

        // The rollback actions run all, with no cancel.
        public Task Rollback(Window parentWindow, IReadOnlyList<KeyValuePair<Action, string>> actionList)
        {
            return Process(parentWindow, actionList, new CancellationTokenSource());
        }

        public async Task Process(Window parentWindow, IReadOnlyList<KeyValuePair<Action, string>> actionList, CancellationTokenSource cancellationTokenSource)
        {
            _progressCancellationService.Current = cancellationTokenSource;
            var window = new ProgressWindow(cancellationTokenSource) { Owner = parentWindow };
            window.Show();
            try
            {
                foreach (var action in actionList)
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    window.Caption = _localizationService.GetText("app.msg.header." + action.Value);
                    await Task.Run(action.Key);
                }
            }
            finally
            {
                _progressCancellationService.Current = null;
                window.Close();
            }
        }
    }

    public class ProgressCancellationService
    {
        public CancellationTokenSource Current { get; set; }
    }

    public interface IMsgDialogService
    {
        MessageBoxResult ShowMsgConfStd(string actionCode);
        MessageBoxResult ShowMsgDialogQuestion(string message);
        MessageBoxResult ShowStartMsgQuestion(string processName);
        void ShowPublishSuccessMsg(string processName);
        void ShowPublishWarningMsg(string processName);
    }

    public class MsgDialogService : IMsgDialogService
    {
        private readonly ILocalizationService _localizationService;
        private readonly IMsgService _msgService;

        public MsgDialogService(ILocalizationService localizationService, IMsgService msgService)
        {
            _localizationService = localizationService;
            _msgService = msgService;
        }

        public MessageBoxResult ShowMsgConfStd(string actionCode)
        {
            return ShowMsgDialogQuestion(_msgService.CreateMsgConfStd(actionCode));
        }

        public MessageBoxResult ShowMsgDialogQuestion(string message)
        {
            return MessageBox.Show(message, Title, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public MessageBoxResult ShowStartMsgQuestion(string processName)
        {
            return ShowMsgDialogQuestion(String.Format(_localizationService.GetText("app.msg.batch.process.start"), processName));
        }

        public void ShowPublishWarningMsg(string processName)
        {
            MessageBox.Show(String.Format(_localizationService.GetText("app.msg.batch.process.warning"), processName), Title,
                MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void ShowPublishSuccessMsg(string processName)
        {
            MessageBox.Show(String.Format(_localizationService.GetText("app.msg.batch.process.success"), processName), Title,
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private string Title => _localizationService.GetText("app.title.common");
    }

    public interface IExceptionHandlerAggregatorService
    {
        void Process(object sender, Exception exception);
    }

    public class ExceptionHandlerAggregatorService : IExceptionHandlerAggregatorService
    {
        private readonly ILocalizationService _localizationService;

        public ExceptionHandlerAggregatorService(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public void Process(object sender, Exception exception)
        {
            LogHelper.Error(exception);
            MessageBox.Show(CreateMessage(exception), _localizationService.GetText("app.title.common"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public string CreateMessage(Exception exception)
        {
            var startInvalid = exception as BatchProcessManagerStartInvalidException;
            if (startInvalid != null)
            {
                return _localizationService.GetText("app.msg.error.start." + startInvalid.ErrorReason);
            }
            var addListInvalid = exception as InvalidAddListFromQualelioException;
            if (addListInvalid != null)
            {
                var lineList = new List<string> { _localizationService.GetText("app.msg.error.add") };
                foreach (var invalidItem in addListInvalid.InvalidItemList)
                {
                    lineList.Add(invalidItem.Item1?.Name + ": " + _localizationService.GetText("app.msg.error.add." + invalidItem.Item2));
                }
                return String.Join(Environment.NewLine, lineList);
            }
            return exception.Message;
        }
    }
}
