// Stand-in for the host's registration of the Qualelio client container: the framework's services and a plug-in assembly's classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Autofac;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Autofac.Entities;

namespace Qualelio.Client.Common.Autofac
{
    public static class PluginContainerBuilder
    {
        private static readonly string[] FrameworkSuffixList = { "Service", "Action", "Store", "Command" };

        public static IContainer Build(Assembly pluginAssembly)
        {
            var builder = new ContainerBuilder();

            foreach (Type type in GetLoadableTypes(typeof(PluginContainerBuilder).Assembly)
                .Where(type => IsComponent(type) && FrameworkSuffixList.Any(suffix => type.Name.EndsWith(suffix, StringComparison.Ordinal))))
            {
                TryRegister(() => builder.RegisterType(type).AsSelf().AsImplementedInterfaces().SingleInstance().PropertiesAutowired());
            }

            builder.RegisterInstance(Locale.MessageList.ResourceManager);
            foreach (string resourceName in pluginAssembly.GetManifestResourceNames().Where(name => name.EndsWith(".MessageList.resources", StringComparison.Ordinal)))
            {
                builder.RegisterInstance(new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), pluginAssembly));
            }

            foreach (Type type in GetLoadableTypes(pluginAssembly).Where(IsComponent))
            {
                TryRegister(() =>
                {
                    var registration = builder.RegisterType(type).AsSelf().AsImplementedInterfaces().PropertiesAutowired();
                    if (typeof(ISingletonService).IsAssignableFrom(type))
                    {
                        registration.SingleInstance();
                    }
                });
            }

            IContainer container = builder.Build();
            SpringFactoryHelper.Scope = container;
            return container;
        }

        public static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null);
            }
        }

        private static bool IsComponent(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && !typeof(Exception).IsAssignableFrom(type)
                    && !type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)
                    && type.GetConstructors().Any();
            }
            catch (Exception exception) when (exception is TypeLoadException || exception is System.IO.FileNotFoundException)
            {
                return false;
            }
        }

        private static void TryRegister(Action register)
        {
            try
            {
                register();
            }
            catch (Exception exception) when (exception is TypeLoadException || exception is System.IO.FileNotFoundException)
            {
                Util.LogHelper.Error(exception);
            }
        }
    }
}
