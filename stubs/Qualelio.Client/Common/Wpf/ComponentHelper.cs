// Stand-in for the Qualelio client framework's window helper and the multi-binding converter its views use for command parameters.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Autofac;
using Qualelio.Client.BatchProcess.Utils;

namespace Qualelio.Client.Common.Wpf.Utils
{
    public static class ComponentHelper
    {
        public static void ShowWindow<TView, TViewModel>() where TView : Window, new()
        {
            ShowWindow<TView>(SpringFactoryHelper.Scope.Resolve<TViewModel>(), Application.Current?.MainWindow);
        }

        public static void ShowWindow<TView>(object dataContext, Window owner) where TView : Window, new()
        {
            var view = new TView { DataContext = dataContext };
            if (owner != null && !ReferenceEquals(owner, view))
            {
                view.Owner = owner;
            }
            view.ShowDialog();
        }
    }

    public class ArrayMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.ToArray();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return (object[])value;
        }
    }
}
