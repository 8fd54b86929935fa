// Stand-in for the Qualelio batch-process framework's item properties (the plug-in's property columns and their values per item).
using System;
using System.Collections.Generic;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Wpf.Services
{
    public interface IItemPropertyListService
    {
        IList<BatchProcessProperty> CreatePropertyList();
    }

    public interface IItemPropertyService
    {
        IEnumerable<BatchProcessPropertyValue> CreateItemPropertyValueList(IEnumerable<ILibraryItem> parentItemList, ILibraryItem item);
        bool IsRequiredPropertyNotEmpty(IList<BatchProcessPropertyValue> valueList);
    }
}

namespace Qualelio.Client.BatchProcess.Wpf.Services.Impl
{
    public class ItemPropertyService : IItemPropertyService
    {
        private readonly IItemPropertyListService _itemPropertyListService;

        public ItemPropertyService(IItemPropertyListService itemPropertyListService)
        {
            _itemPropertyListService = itemPropertyListService;
        }

        // Value of each property: the item's own field value, else the first value found on the given (parent) items.
        public IEnumerable<BatchProcessPropertyValue> CreateItemPropertyValueList(IEnumerable<ILibraryItem> parentItemList, ILibraryItem item)
        {
            CheckHelper.CheckNull(parentItemList, nameof(parentItemList));
            CheckHelper.CheckNull(item, nameof(item));

            return _itemPropertyListService.CreatePropertyList()
                .Select(property => new BatchProcessPropertyValue
                {
                    Property = property,
                    Value = new[] { item }.Concat(parentItemList)
                        .Select(libraryItem => GetItemFieldValue(libraryItem, property.FieldName))
                        .FirstOrDefault(value => !String.IsNullOrEmpty(value))
                })
                .ToList();
        }

        // True when a required property has no value (the callers then mark the item MissingPropertyValue).
        public bool IsRequiredPropertyNotEmpty(IList<BatchProcessPropertyValue> valueList)
        {
            CheckHelper.CheckNull(valueList, nameof(valueList));

            return valueList.Any(value => value.Property != null && value.Property.Required && String.IsNullOrEmpty(value.Value));
        }

        protected virtual string GetItemFieldValue(ILibraryItem item, string field)
        {
            return item.FieldValueList != null && item.FieldValueList.TryGetValue(field, out string value) ? value : null;
        }
    }
}
