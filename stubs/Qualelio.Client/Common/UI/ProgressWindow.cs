// Stand-in for the Qualelio client's progress window: the current step's caption and a cancel button.
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Qualelio.Client.Common.UI.UIManager
{
    public class ProgressWindow : Window
    {
        private readonly TextBlock _caption = new TextBlock { Margin = new Thickness(12) };

        public ProgressWindow(CancellationTokenSource cancellationTokenSource)
        {
            Width = 420;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var cancelButton = new Button { Content = "Cancel", Margin = new Thickness(12), HorizontalAlignment = HorizontalAlignment.Right };
            cancelButton.Click += (sender, args) => cancellationTokenSource.Cancel();
            var panel = new StackPanel();
            panel.Children.Add(_caption);
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 16, Margin = new Thickness(12, 0, 12, 0) });
            panel.Children.Add(cancelButton);
            Content = panel;
        }

        public string Caption
        {
            get { return _caption.Text; }
            set { _caption.Text = value; Title = value; }
        }
    }
}
