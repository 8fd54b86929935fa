// The host's part of the Qualelio client, and no more: loads a plug-in, builds its container, calls its PluginAction and shows its main view.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using Autofac;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Autofac;

namespace Qualelio.Client.BatchProcess.Host
{
    public static class Program
    {
        // args: <plug-in assembly name> [<argument file>]
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                MessageBox.Show("Qualelio.Client.BatchProcess.Host.exe <plug-in assembly name> [<argument file>]");
                return;
            }
            Assembly pluginAssembly = Assembly.Load(new AssemblyName(args[0]));
            using (IContainer container = PluginContainerBuilder.Build(pluginAssembly))
            {
                Type actionType = PluginContainerBuilder.GetLoadableTypes(pluginAssembly)
                    .Single(type => typeof(IPluginAction).IsAssignableFrom(type) && !type.IsAbstract);
                var action = (IPluginAction)container.Resolve(actionType);
                object viewModel = action.Execute(container, args.Length > 1 ? args[1] : string.Empty);

                var view = (Window)Activator.CreateInstance(pluginAssembly.GetType(actionType.Namespace + ".Views.PluginView", true));
                view.DataContext = viewModel;
                new Application().Run(view);
            }
        }
    }
}
