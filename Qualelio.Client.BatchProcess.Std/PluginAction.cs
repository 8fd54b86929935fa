/*
 * Implements IPluginAction by resolving a PluginViewModel from the caller's Autofac lifetime
 * scope, copying the command-line argument onto it, and returning the view model as an object.
 */
using System.Windows;

using Autofac;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Std.ViewModels;

namespace Qualelio.Client.BatchProcess.Std
{
    public class PluginAction : IPluginAction
    {
        #region Implementation of IPluginAction

        public object Execute(ILifetimeScope lifetimeScope, string arg)
        {
            var viewModel = lifetimeScope.Resolve<PluginViewModel>();
            viewModel.CommandLineArg = arg;

            return viewModel;
        }

        #endregion
    }
}
