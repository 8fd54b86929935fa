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
            Assembly frameworkAssembly = typeof(PluginContainerBuilder).Assembly;
            List<Type> frameworkTypeList = GetLoadableTypes(frameworkAssembly)
                .Where(type => IsComponent(type) && FrameworkSuffixList.Any(suffix => type.Name.EndsWith(suffix, StringComparison.Ordinal)))
                .ToList();
            List<Type> pluginTypeList = GetLoadableTypes(pluginAssembly).Where(IsComponent).ToList();
            var usableTypeList = new HashSet<Type>(GetResolvableTypes(frameworkTypeList.Concat(pluginTypeList).ToList()));

            foreach (Type type in frameworkTypeList.Where(usableTypeList.Contains))
            {
                builder.RegisterType(type).AsSelf().AsImplementedInterfaces().SingleInstance();
            }

            builder.RegisterInstance(Locale.MessageList.ResourceManager);
            foreach (string resourceName in pluginAssembly.GetManifestResourceNames().Where(name => name.EndsWith(".MessageList.resources", StringComparison.Ordinal)))
            {
                builder.RegisterInstance(new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), pluginAssembly));
            }

            foreach (Type type in pluginTypeList.Where(usableTypeList.Contains))
            {
                var registration = builder.RegisterType(type).AsSelf().AsImplementedInterfaces().PropertiesAutowired();
                if (typeof(ISingletonService).IsAssignableFrom(type))
                {
                    registration.SingleInstance();
                }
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
                    && type.GetConstructors().Any() && GetBaseTypes(type).Concat(type.GetInterfaces()).All(IsLoadable);
            }
            catch (Exception exception) when (exception is TypeLoadException || exception is System.IO.FileNotFoundException)
            {
                return false;
            }
        }

        private static bool IsLoadable(Type type)
        {
            // Under Mono (no WPF) a type whose members mention a WPF type cannot be used: reading its signatures throws.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                GC.KeepAlive(method.ReturnType);
                GC.KeepAlive(method.GetParameters().Select(parameter => parameter.ParameterType).ToList());
            }
            return true;
        }

        private static IEnumerable<Type> GetBaseTypes(Type type)
        {
            for (Type baseType = type; baseType != null && baseType != typeof(object); baseType = baseType.BaseType)
            {
                yield return baseType;
            }
        }

        private static IEnumerable<Type> GetResolvableTypes(List<Type> typeList)
        {
            // Drop the classes whose constructors need a service that no usable class provides, until none is left to drop.
            while (true)
            {
                var providedList = new HashSet<Type>(typeList.SelectMany(type => GetBaseTypes(type).Concat(type.GetInterfaces())));
                List<Type> resolvableList = typeList.Where(type => type.GetConstructors().Any(constructor => constructor.GetParameters()
                    .All(parameter => providedList.Contains(parameter.ParameterType) || parameter.ParameterType.IsGenericType))).ToList();
                if (resolvableList.Count == typeList.Count)
                {
                    return typeList;
                }
                typeList = resolvableList;
            }
        }
    }
}
