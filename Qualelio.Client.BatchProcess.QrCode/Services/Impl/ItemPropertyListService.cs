/*
 * Builds the list of extra item properties that the batch screen asks the user about. At most one
 * property is produced: the revision field, marked as required. It appears only when a revision
 * field name is configured. Its title comes from the batch-process message resources through a
 * localization scope that is disposed once the list is built.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Wpf.Entities;
using Qualelio.Client.Common.Wpf.Services;

using Mssg = Qualelio.Client.BatchProcess.Wpf.Resources.Locale.MessageList;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class ItemPropertyListService : Qualelio.Client.BatchProcess.Wpf.Services.IItemPropertyListService
    {
        private readonly ICfgService _cfgService;
        private readonly Qualelio.Client.Common.Wpf.Services.ILocalizationService _localizationService;

        public IList<Qualelio.Client.BatchProcess.Entities.BatchProcessProperty> CreatePropertyList()
        {
            // The scope must stay open while GetText runs, so the list is built inside the using
            // block.
            using (Qualelio.Client.Common.Wpf.Entities.LocalizationScope localizationScope = _localizationService.CreateScope(Mssg.ResourceManager))
            {
                var result = new List<Qualelio.Client.BatchProcess.Entities.BatchProcessProperty>();

                // A blank or whitespace-only revision field name yields an empty list, so no
                // property is requested.
                if (!String.IsNullOrWhiteSpace(_cfgService.GetRevisionFieldStaticName()))
                {
                    result.Add(
                      new Qualelio.Client.BatchProcess.Entities.BatchProcessProperty()
                      {
                          FieldName = _cfgService.GetRevisionFieldStaticName(),
                          FieldTitle = localizationScope.GetText("app.label.publish.item.property.revision"),
                          Required = true
                      }
                  );
                }

                return result;
            }
        }

        public ItemPropertyListService(Qualelio.Client.Common.Wpf.Services.ILocalizationService localizationService,
                                       ICfgService cfgService)
        {
            _cfgService = cfgService;
            _localizationService = localizationService;
        }
    }
}
