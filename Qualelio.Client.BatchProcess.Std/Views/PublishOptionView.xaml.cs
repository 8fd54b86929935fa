/*
 * Code-behind of a WPF window whose DataContext is the plug-in's PluginViewModel, not an option
 * view model. OnLoaded runs that view model's publish-option command with the view model as
 * parameter.
 */
using System.Windows;
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std.Views
{
    public partial class PublishOptionView : Window
    {
        public PublishOptionView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = (PluginViewModel)DataContext;
            viewModel.InitPublishOptionCommand.Execute(viewModel);
        }
    }
}
