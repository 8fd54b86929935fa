/*
 * Entry point for the plugin: resolves the main view model from the given Autofac scope, stores
 * the command-line argument on it and returns it.
 */
using Autofac;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;

namespace Qualelio.Client.BatchProcess.PdfMerge
{
    public class PluginAction : IPluginAction
    {
        public object Execute(ILifetimeScope lifetimeScope, string arg)
        {
            PluginViewModel vm = lifetimeScope.Resolve<PluginViewModel>();
            vm.CommandLineArg = arg;
            return vm;
        }
    }
}
