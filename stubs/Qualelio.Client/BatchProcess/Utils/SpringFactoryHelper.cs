// Stand-in for the Spring.NET object factory of the Qualelio client: each object name gives the container's single instance of
// the framework interface "I<name>" (or of the interface an alias names).
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;

namespace Qualelio.Client.BatchProcess.Utils
{
    public static class SpringFactoryHelper
    {
        private static readonly Dictionary<string, string> AliasList = new Dictionary<string, string>
        {
            { "ItemCalcFieldService", "IItemCalcFieldWebService" },
            { "ItemIdService", "ILibraryItemIdService" },
            { "ItemReferenceService", "ILibraryItemReferenceService" }
        };

        public static ILifetimeScope Scope { get; set; }

        public static T GetObject<T>(string objectName)
        {
            if (Scope == null)
            {
                throw new InvalidOperationException("No container: build one with PluginContainerBuilder.");
            }
            return (T)Scope.Resolve(GetObjectType(objectName));
        }

        private static Type GetObjectType(string objectName)
        {
            string interfaceName;
            if (!AliasList.TryGetValue(objectName, out interfaceName))
            {
                interfaceName = "I" + objectName;
            }
            Type type = Common.Autofac.PluginContainerBuilder.GetLoadableTypes(typeof(SpringFactoryHelper).Assembly)
                .FirstOrDefault(exportedType => exportedType.IsPublic && exportedType.IsInterface && exportedType.Name == interfaceName);
            if (type == null)
            {
                throw new ArgumentException("Unknown Spring object: " + objectName, nameof(objectName));
            }
            return type;
        }
    }
}
