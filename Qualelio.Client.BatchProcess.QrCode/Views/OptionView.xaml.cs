/*
 * Code-behind of a WPF window: OnLoaded has the OptionViewModel in DataContext run its
 * localized-text command and then its form-data command, each given the view model itself as
 * parameter.
 */
using System.Windows;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode.Views
{
    public partial class OptionView : Window
    {
        public OptionView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = (OptionViewModel)DataContext;
            viewModel.InitOptionLocalizedTextCommand.Execute(viewModel);
            viewModel.InitOptionFormDataCommand.Execute(viewModel);
        }
    }
}
