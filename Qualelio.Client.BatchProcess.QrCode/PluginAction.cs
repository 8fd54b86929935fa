/*
 * Resolves the plugin's main view model from the given Autofac scope, stores the command-line
 * argument on it, and returns it as an untyped object.
 */
using Autofac;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode
{
   public class PluginAction: IPluginAction
   {
       public object Execute(ILifetimeScope lifetimeScope, string arg)
       {
           var viewModel =  lifetimeScope.Resolve<PluginViewModel>();
           viewModel.CommandLineArg = arg;

           return viewModel;
       }
   }
}
