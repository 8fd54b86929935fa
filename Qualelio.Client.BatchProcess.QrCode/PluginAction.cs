using Autofac;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;

namespace Qualelio.Client.BatchProcess.QrCode
{
   public class PluginAction: IPluginAction
   {
       public object Execute(ILifetimeScope lifetimeScope, string arg)
       {
           var view =  lifetimeScope.Resolve<PluginViewModel>();
           view.CommandLineArg = arg;

           return view;
       }
   }
}
