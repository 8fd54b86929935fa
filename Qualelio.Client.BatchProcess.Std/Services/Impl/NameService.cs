/*
 * Computes publish names for library items from configured field names or bracket templates, and
 * lists the fields those settings need. GetItemName and GetItemNameCopy first look for a setting
 * specific to the item's extension and otherwise use the general publish-name setting. The
 * four-argument overload then resolves that setting. A plain field name is looked up directly. A
 * template containing '[' has each [FIELD] replaced by the item's value. The result, with the
 * extension added, goes through the invalid-character service.
 */
using System.Collections.Generic;
using System.IO;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class NameService : INameService
    {
        private const char FieldNamePlaceholderStart = '[';
        private const char FieldNamePlaceholderEnd = ']';
        private const string FieldNamePlaceholderFormat = "[{0}]";
        private readonly ICfgService _cfgService;
        private readonly IItemValidationService _itemValidationService;

        /// <summary>
        /// Both helper services are fetched from the Spring factory on every property access, not
        /// stored in fields.
        /// </summary>
        private static ILibraryItemFieldService LibraryItemFieldService =>
            SpringFactoryHelper.GetObject<ILibraryItemFieldService>("LibraryItemFieldService");

        private IInvalidCharPathService InvalidCharPathService =>
            SpringFactoryHelper.GetObject<IInvalidCharPathService>("InvalidCharPathService");
        
        public NameService(ICfgService cfgService, IItemValidationService itemValidationService)
        {
            _cfgService = cfgService;
            _itemValidationService = itemValidationService;
        }
        
        public string GetItemName(ILibraryItem item)
        {
            return GetItemName(item, false);
        }
        
        public string GetItemNameCopy(ILibraryItem item)
        {
            return GetItemName(item, true);
        }

        private string GetItemName(ILibraryItem item, bool isCopy)
        {
            CheckHelper.CheckNull(item, nameof(item));

            // The extension comes from ServerRelativePath, not from Name, and selects the
            // extension-specific name setting.
            string extension = GetItemExtension(item);

            string fieldName;
            
            if (isCopy)
            {
                fieldName = _cfgService.GetPublishNameFieldNameCopy(extension);
            }
            else
            {
                fieldName = _cfgService.GetPublishNameFieldName(extension);
            }
            
            // Null means there is no extension-specific setting. An empty string is not null, so
            // it is passed on, and the four-argument overload then keeps the item's original name.
            if (fieldName != null)
            {
                return GetItemName(item, fieldName);
            }

            fieldName = GetPublishNameFieldName(isCopy);

            return GetItemName(item, fieldName);
        }

        private string GetPublishNameFieldName(bool isCopy)
        {
            if (isCopy)
            {
                return _cfgService.GetPublishNameFieldNameCopy();
            }
            
            return _cfgService.GetPublishNameFieldName();
        }
        
        /// <summary>
        /// Gathers the distinct field names used by the normal and copy publish-name settings, both
        /// sheet-name settings, and the normal extension-specific setting of each valid extension.
        /// Templates are expanded into the names inside their brackets, and the order in which
        /// names first appear is kept.
        /// </summary>
        public List<string> GetRequiredFieldNameList()
        {
            List<string> requiredFieldNameList = new List<string>();
            
            string fieldName = GetPublishNameFieldName(false);
            AddFieldNameToRequired(requiredFieldNameList, fieldName);
            
            fieldName = GetPublishNameFieldName(true);
            AddFieldNameToRequired(requiredFieldNameList, fieldName);
            
            fieldName = _cfgService.GetPublishNameSheet();
            AddFieldNameToRequired(requiredFieldNameList, fieldName);
            
            fieldName = _cfgService.GetPublishNameSheetCopy();
            AddFieldNameToRequired(requiredFieldNameList, fieldName);
            
            IReadOnlyList<string> validExtensionList = _itemValidationService.CreateValidExtensionList();
            foreach (string extension in validExtensionList)
            {
                fieldName = _cfgService.GetPublishNameFieldName(extension);
                AddFieldNameToRequired(requiredFieldNameList, fieldName);
            }

            return requiredFieldNameList;
        }

        private void AddFieldNameToRequired(List<string> requiredFieldNameList, string fieldName)
        {
            // Null or empty settings add nothing. A plain name is added as it is.
            if (!string.IsNullOrEmpty(fieldName))
            {
                List<string> fieldNameList = CreateFieldNameListFromTemplate(fieldName);
                foreach (string name in fieldNameList)
                {
                    // The Contains check is case-sensitive, so "Name" and "NAME" both stay in the
                    // list.
                    if (!requiredFieldNameList.Contains(name))
                    {
                        requiredFieldNameList.Add(name);
                    }
                }
            }
        }

        public string GetItemName(ILibraryItem item, string fieldName)
        {
            CheckHelper.CheckNull(item, nameof(item));
            CheckHelper.CheckNull(fieldName, nameof(fieldName));

            // Folders get no extension. Files get their server path's extension, so a template
            // result "X-1" for "A.dwg" becomes "X-1.dwg".
            string ext = item is ILibraryFolder ? string.Empty : GetItemExtension(item);
            
            return GetItemName(item, fieldName, ext, -1);
        }
        
        /// <summary>
        ///  index == -1 для сохранения прогрессивного поведения где нет списковых полей, т.е. по возможности берём первое значение, если в значении несколько
        /// </summary>
        public string GetItemName(ILibraryItem item, string fieldName, string fileExt, int index)
        {
            CheckHelper.CheckNull(item, nameof(item));
            CheckHelper.CheckNull(fieldName, nameof(fieldName));

            // The item's own name, with its own extension, is the fallback when the setting is
            // empty or resolves to an empty string. fileExt is added only to a new name.
            string name = item.Name;

            if (!string.IsNullOrEmpty(fieldName))
            {
                string newName = CreateNewName(item, fieldName, index);
                if (!string.IsNullOrEmpty(newName))
                {
                    name = newName + fileExt;
                }
            }

            // Invalid characters are replaced in both cases, whether the new name or the fallback
            // name is returned.
            return ReplaceDeniedCharList(name);
        }

        private string CreateNewName(ILibraryItem item, string fieldName, int index)
        {
            // Any '[' switches to template mode, even when no ']' follows it.
            if (IsFieldNameHasFormat(fieldName))
            {
                return CreateNewNameByTemplate(item, fieldName, index);
            }

            // A plain field name returns the raw value. The index is ignored, and multi-value
            // strings are not split.
            if (item.FieldValueList.TryGetValue(fieldName, out string fieldValue))
            {
                return fieldValue;
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Создаём новое имя файла согласно предоставденному шаблону.
        /// Из шаблона берём из каждой пары [] название параметра. Ищем параметр в карточке и заменяем на его значение
        /// (Пример: "[NUMBER_PREFIX]-[REVISION_NUMBER]_[DRAWING_NAME]"
        /// в [] указываются название полей из карточки, все что вне [] по умолчанию проставляется в название, например "-" или "_")
        /// </summary>
        private string CreateNewNameByTemplate(ILibraryItem item, string template, int index)
        {
            // For example, "[NUMBER]-[REV]" with NUMBER "A1" and REV "2" becomes "A1-2". A
            // placeholder whose value is not found stays in the text unchanged.
            List<string> fieldNameList = CreateFieldNameListFromTemplate(template);

            foreach (string fieldName in fieldNameList)
            {
                if (GetFieldValue(item.FieldValueList, fieldName, index, out string fieldValue))
                {
                    string searchFieldName = string.Format(FieldNamePlaceholderFormat, fieldName);
                    // Replace changes every occurrence, so a placeholder that appears twice is
                    // filled the first time it is met.
                    template = template.Replace(searchFieldName, fieldValue);
                }
            }

            return template;
        }

        private bool GetFieldValue(IDictionary<string, string> fieldValueList, string fieldName, int index, out string fieldValue)
        {
            // Returns true whenever the field exists and index is -1. With index -1, a multi-value
            // string gives its first element; otherwise the raw value is kept. With another index,
            // a single value is used for any index, an in-range index picks that element, and an
            // out-of-range index returns false.
            if (fieldValueList.TryGetValue(fieldName, out fieldValue))
            {
                //для мультки ищем [0] - 1е значение
                string[] fieldValueArray = LibraryItemFieldService.SplitMultiValueString(fieldValue);

                // для случая когда не важно значение фиксированны и дефолтные test test и [1]=null необходимо искать только index=0
                if (index == -1)
                {
                    if (fieldValueArray.Length > 1)
                    {
                        fieldValue = fieldValueArray[0];
                    }

                    return true;
                }

                // A single value serves every index. For example, value "A" with index 2 still
                // gives "A".
                if (fieldValueArray.Length == 1)
                {
                    return true;
                }

                // For example, a value split into ["A","B"] gives "B" for index 1. Index 5 returns
                // false, and the caller leaves that placeholder in place.
                if (index < fieldValueArray.Length)
                {
                    fieldValue = fieldValueArray[index];
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// A non-empty name without '[' is treated as one field name. Otherwise the brackets are
        /// scanned, and an empty string gives an empty list.
        /// </summary>
        private List<string> CreateFieldNameListFromTemplate(string template)
        {
            if (!string.IsNullOrEmpty(template) && !IsFieldNameHasFormat(template))
            {
                return new List<string> { template };
            }

            List<string> fieldNameList = new List<string>();

            int startIndex = 0;
            while (true)
            {
                // Trace for "[A]-[B]": '[' is at 0 and ']' at 2, giving "A". The scan resumes at 2
                // and finds '[' at 4 and ']' at 6, giving "B". No further '[' is found, so the
                // loop ends. A '[' without a matching ']' also ends the scan.
                int index = template.IndexOf(FieldNamePlaceholderStart, startIndex);
                if (index == -1)
                {
                    break;
                }

                startIndex = index;

                index = template.IndexOf(FieldNamePlaceholderEnd, startIndex);
                if (index == -1)
                {
                    break;
                }

                // The text strictly between the brackets is taken, so "[]" adds an empty name.
                fieldNameList.Add(template.Substring(startIndex + 1, index - startIndex - 1));
                startIndex = index;
            }
            
            return fieldNameList;
        }

        private bool IsFieldNameHasFormat(string fieldName)
        {
            return fieldName.IndexOf(FieldNamePlaceholderStart) != -1;
        }

        private static string GetItemExtension(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, nameof(item));
            
            // For a path with no extension, GetExtension returns an empty string.
            return System.IO.Path.GetExtension(item.ServerRelativePath);
        }

        private string ReplaceDeniedCharList(string name)
        {
            return InvalidCharPathService.CreateNameWithoutInvalidChar(name);
        }
    }
}
