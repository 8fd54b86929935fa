/*
 * Command that opens the option dialog by asking ComponentHelper to show OptionView with an
 * OptionViewModel; the parameter is ignored.
 */
using Qualelio.Client.BatchProcess.PdfMerge.Views;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;
using Qualelio.Client.Common.Wpf.Utils;

namespace Qualelio.Client.BatchProcess.PdfMerge.Commands
{
    public class ShowOptionFormCommand : BaseCommand
    {
        public override void Execute(object parameter)
        {
            ComponentHelper.ShowWindow<OptionView, OptionViewModel>();
        }
    }
}
