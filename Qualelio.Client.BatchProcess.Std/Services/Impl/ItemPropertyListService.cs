/*
 * Builds the property list for batch items: a single required entry whose field name comes from
 * configuration and whose title is a localized label.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    public class ItemPropertyListService : IItemPropertyListService
    {
        private readonly ICfgService _cfgService;
        private readonly ILocalizationService _localizationService;

        public ItemPropertyListService(
            ICfgService cfgService,
            ILocalizationService localizationService)
        {
            _cfgService = cfgService;
            _localizationService = localizationService;
        }

        public IList<BatchProcessProperty> CreatePropertyList()
        {
            // A new list is built on every call, and the field name and title are read from
            // configuration and localization at that moment.
            return new List<BatchProcessProperty>
                       {
                           new BatchProcessProperty
                               {
                                   FieldName = _cfgService.GetPublishNameFieldName(),
                                   FieldTitle = _localizationService.GetText(
                                       "app.label.publish.item.property.new.name"),
                                   Required = true
                               }
                       };
        }
    }
}
