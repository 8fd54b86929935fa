/*
 * Code-behind of a WPF window: OnLoaded has the PluginOptionViewModel in DataContext run its
 * localized-text command and then its form-data command, each given the view model itself as
 * parameter.
 */
using System.Windows;
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Views
{
    public partial class PluginOptionView : Window
    {
        public PluginOptionView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = (PluginOptionViewModel)DataContext;
            viewModel.InitOptionLocalizedTextCommand.Execute(viewModel);
            viewModel.InitOptionFormDataCommand.Execute(viewModel);
        }
    }
}
