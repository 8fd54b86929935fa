/*
 * Extends the base item property service so that, when the base lookup returns null or empty for
 * the configured publish-name field, the item's file name without its extension is used instead.
 */
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.BatchProcess.Wpf.Services.Impl;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class ItemPropertyService : BatchProcess.Wpf.Services.Impl.ItemPropertyService
    {
        private readonly ICfgService _cfgService;
        
        public ItemPropertyService(ICfgService cfgService, IItemPropertyListService itemPropertyListService) : base(itemPropertyListService)
        {
            _cfgService = cfgService;
        }

        protected override string GetItemFieldValue(ILibraryItem item, string field)
        {
            CheckHelper.CheckNull(item, nameof(item));
            CheckHelper.CheckNull(field, nameof(field));
            
            string value = base.GetItemFieldValue(item, field);
            // The fallback applies only to the publish-name field. For example, an empty value
            // with item name "A-100.dwg" becomes "A-100", while other empty fields stay empty.
            if (string.IsNullOrEmpty(value) && IsPublishNameField(field))
            {
                value = System.IO.Path.GetFileNameWithoutExtension(item.Name);
            }

            return value;
        }

        private bool IsPublishNameField(string fieldName)
        {
            // This is an ordinal, case-sensitive match against the configured field name.
            return fieldName == _cfgService.GetPublishNameFieldName();
        }
    }
}
