/*
 * Answers batch-publish configuration questions by reading keys from the common configuration
 * service, with a per-instance override dictionary consulted first by some getters.
 * SetOverrideParamValue writes that dictionary, and only getters that look it up, directly or
 * through GetAsBool, GetAsInt or GetFromParamAsBool, see its values. The other getters read the
 * common service directly. Several getters fall back through a chain of keys when a value is
 * empty, list getters turn a null list into an empty one, and copy variants read the same key with
 * a ".Copy" suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Autofac.Entities;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// Override values stay in the instance until replaced, and nothing here removes them.
    /// </summary>
    internal class CfgService : ICfgService, ISingletonService
    {
        /// <summary>
        /// Keys are configuration codes. Values are stored as objects and used only when their
        /// runtime type matches what the reading getter expects.
        /// </summary>
        private IDictionary<string, object> _overrideParamList = new Dictionary<string, object>();

        private static Qualelio.Client.Common.Service.ICfgService CommonCfgService
        {
            get { return SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>("CfgService"); }
        }

        public string GetStatusValuePublished()
        {
            // An override for this key wins even when it converts to an empty string; in that case
            // the workflow published status is used, just as with an empty configured value.
            var status = _overrideParamList.ContainsKey("App.BatchPublishManager.Item.Status.Published") ? Convert.ToString(_overrideParamList["App.BatchPublishManager.Item.Status.Published"]) : CommonCfgService.GetAsString("App.BatchPublishManager.Item.Status.Published", string.Empty);
            if (String.IsNullOrEmpty(status))
            {
                return GetPublishedWorkflowStatusId();
            }

            return status;
        }

        public string GetSourceStatusValuePublished()
        {
            // This key is not overridable; an empty source value falls back to
            // GetStatusValuePublished and so through its whole chain.
            var status = CommonCfgService.GetAsString("App.BatchPublishManager.Item.Status.SourcePublished", string.Empty);
            if (String.IsNullOrEmpty(status))
            {
                return GetStatusValuePublished();
            }

            return status;
        }

        private string GetPublishedWorkflowStatusId()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Status.Published", string.Empty);
        }

        public IReadOnlyList<string> GetStatusValueListApproved()
        {
            // A null list from the common service becomes an empty list, so callers can count and
            // iterate without null checks; the other list getters do the same.
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Status.Approved") ?? new List<string>();
        }

        public string GetPublishNameFieldName()
        {
            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Field.PublishName", string.Empty);
        }

        public string GetPublishNameFieldNameCopy()
        {
            var key = CreateNameForCopy("App.BatchPublishManager.Item.Field.PublishName");
            return CommonCfgService.GetAsString(key, string.Empty);
        }

        public string GetPublishNameFieldName(string ext)
        {
            // Builds the key suffix from the extension: lower-cased, then the second character
            // upper-cased. For ".DWG" this gives ".Dwg" and the key
            // "App.BatchPublishManager.Item.Field.PublishName.Dwg". ext must be non-null and at
            // least two characters long. Null is passed as the default, so a missing key does not
            // give an empty string.
            var sb = new System.Text.StringBuilder(ext.ToLower());

            sb[1] = char.ToUpper(ext[1]);
            return CommonCfgService.GetAsString(string.Format("{0}{1}", "App.BatchPublishManager.Item.Field.PublishName", sb), null);
        }

        public string GetPublishNameFieldNameCopy(string ext)
        {
            var sb = new System.Text.StringBuilder(ext.ToLower());

            sb[1] = char.ToUpper(ext[1]);

            // Same suffix as GetPublishNameFieldName(ext), with ".Copy" appended after it, e.g.
            // "...PublishName.Dwg.Copy".
            string key = CreateNameForCopy(string.Format("{0}{1}", "App.BatchPublishManager.Item.Field.PublishName", sb));

            return CommonCfgService.GetAsString(key, null);
        }

        public bool IsDisplayPublishOptionsFormEnabled()
        {
            return GetAsBool("App.BatchPublishManager.Item.Publish.Std.DisplayPublishOptionsForm", true);
        }

        public bool IsStatusFieldCheckEnabled()
        {
            return GetAsBool("Workflow.Item.Status.Enabled", true);
        }

        public string GetHierarchyRootParentContentType()
        {
            var valueList = GetHierarchyRootParentContentTypeList();

            // An empty list gives string.Empty; otherwise the first configured entry is returned
            // and the rest are ignored.
            if (valueList.Count <= 0)
            {
                return string.Empty;
            }

            return valueList.First();
        }

        public string GetHierarchyRootParentPublishNameField()
        {
            IList<string> valueList = GetHierarchyRootParentPublishNameFieldList();

            if (valueList.Count <= 0)
            {
                return string.Empty;
            }

            return valueList.First();
        }

        public string GetHierarchyRootParentContentTypeDest()
        {
            var valueList = GetHierarchyRootParentContentTypeListDest();

            if (valueList.Count <= 0)
            {
                return string.Empty;
            }

            return valueList.First();
        }

        public bool IsTargetPathAutoConstructed()
        {
            // True only when exactly three root parent content types are configured; two or four
            // give false.
            return GetHierarchyRootParentContentTypeList().Count == 3;
        }

        public IList<string> GetHierarchyRootParentPublishNameFieldList()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Parent.PublishName.HierarchyRoot") ?? new List<string>();
        }

        public IList<string> GetHierarchyRootParentContentTypeList()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Parent.ContentType.HierarchyRoot") ?? new List<string>();
        }

        public IList<string> GetCopyFieldExcludeList()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Field.Copy.Exclude.List") ?? new List<string>();
        }

        public IList<string> GetHierarchyRootParentContentTypeListDest()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Parent.ContentType.HierarchyRoot.Dest") ?? new List<string>();
        }

        public IList<string> GetContentTypeStatusFieldListBeforePublish()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Status.ContentType.BeforePublish") ?? new List<string>();
        }

        public IList<string> GetContentTypeStatusFieldListAfterPublish()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Status.ContentType.AfterPublish") ?? new List<string>();
        }

        public string GetStatusFieldName()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Field.Status", string.Empty);
        }

        public string GetSourceStatusFieldName()
        {
            // An empty value falls back to the plain status field key, read again from the common
            // configuration.
            var sourceStatusFieldName = CommonCfgService.GetAsString("Workflow.Item.Field.StatusSource", string.Empty);

            if (string.IsNullOrEmpty(sourceStatusFieldName))
            {
                // Устанавливаем стандартное значение.
                sourceStatusFieldName = CommonCfgService.GetAsString("Workflow.Item.Field.Status", string.Empty);
            }


            return sourceStatusFieldName;
        }

        public string GetPublishPdfFolderName()
        {
            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Publish.FolderName.Pdf", string.Empty);
        }

        public string GetPublishSourceFolderName()
        {
            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Publish.FolderName.Source", string.Empty);
        }

        public string GetContentTypeFieldValue(string defValue)
        {
            // defValue must be non-null and is passed as the default for the lookup.
            CheckHelper.CheckNull(defValue, "defValue");

            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Field.ContentType.Value", defValue);
        }

        public bool IsSeparatePdf()
        {
            return GetAsBool("Publish.Autocad.Pdf.Separate", false);
        }

        public IList<string> GetValidExtensionList()
        {
            return CommonCfgService.GetValueList("App.BatchPublishManager.Item.Publish.Std.ValidExtension") ?? new List<string>();
        }

        public string GetPublishNameSheet()
        {
            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Field.PublishName.Sheet", string.Empty);
        }

        public string GetPublishNameSheetCopy()
        {
            string key = CreateNameForCopy("App.BatchPublishManager.Item.Field.PublishName.Sheet");

            return CommonCfgService.GetAsString(key, string.Empty);
        }

        public bool GetContentTypeEnabled()
        {
            return GetAsBool("App.BatchPublishManager.Item.Field.ContentType.Enabled", false);
        }

        public string GetSourceGuidFieldName()
        {
            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Field.SourceGuid", string.Empty);
        }

        public bool GetProcessItemInvalidExtension()
        {
            // Constant: no configuration key is read.
            return true;
        }

        public bool GetAsBool(string code, bool defaultValue)
        {
            // An override is used only when it is a boxed bool; an override such as the string
            // "true" is ignored and the common configuration decides.
            if (_overrideParamList.ContainsKey(code) && _overrideParamList[code] is bool)
            {
                return (bool)_overrideParamList[code];
            }

            return CommonCfgService.GetAsBool(code, defaultValue);
        }

        public bool GetFromParamAsBool(string code, string paramCode, bool defaultValue)
        {
            const string paramListCode = "App.BatchPublishManager.Item.Publish.Std.ParamList";

            // Looks for paramCode inside the override string stored under the parameter list code;
            // for example, "SyncAttr=true;Other=x" yields true for SyncAttr. A missing or
            // non-string list, a missing entry, or a value that does not parse as a bool falls
            // back to the common configuration value of code. An override stored directly under
            // code is not consulted here.
            if (_overrideParamList.ContainsKey(paramListCode))
            {
                string paramValue = _overrideParamList[paramListCode] as string;

                if (paramValue != null)
                {
                    bool? value = GetFromParamAsBool(paramValue, paramCode);

                    if (value.HasValue)
                    {
                        return value.Value;
                    }
                }
            }

            return CommonCfgService.GetAsBool(code, defaultValue);
        }

        private bool? GetFromParamAsBool(string paramValue, string paramCode)
        {
            // Failures are logged and reported as null, so the caller falls back to configuration
            // instead of failing.
            try
            {
                string value = GetParamItemValue(paramValue, paramCode);

                bool boolValue;

                if (!String.IsNullOrEmpty(value) && Boolean.TryParse(value, out boolValue))
                {
                    return boolValue;
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }

            return null;
        }

        private string GetParamItemValue(string paramValue, string paramCode)
        {
            // Entries are split on ';' and each entry at its first '=', so "a=b=c" gives the value
            // "b=c" for key "a". Entries without '=' are ignored, the first matching key wins, and
            // no match returns string.Empty.
            foreach (var item in paramValue.Split(";".ToCharArray()))
            {
                int keyIndex = item.IndexOf("=");

                if (keyIndex != -1 && CompareHelper.Equals(paramCode, item.Substring(0, keyIndex)))
                {
                    return item.Substring(keyIndex + 1);
                }
            }

            return string.Empty;
        }

        public int GetAsInt(string code, int defaultValue)
        {
            // Same rule as GetAsBool: only a boxed int override is used.
            if (_overrideParamList.ContainsKey(code) && _overrideParamList[code] is int)
            {
                return (int)_overrideParamList[code];
            }

            return CommonCfgService.GetAsInt(code, defaultValue);
        }

        public string GetChildProcessList()
        {
            // Read from the override dictionary only; without a string override the result is
            // null, never a configured value.
            if (_overrideParamList.ContainsKey("App.BatchPublishManager.Item.Publish.Std.ChildProcessList") && _overrideParamList["App.BatchPublishManager.Item.Publish.Std.ChildProcessList"] is string)
            {
                return (string)_overrideParamList["App.BatchPublishManager.Item.Publish.Std.ChildProcessList"];
            }

            return null;
        }

        public bool IsCreateCopyEnabled()
        {
            return GetAsBool("App.BatchPublishManager.Item.Publish.Std.CreateCopyEnabled", false);
        }

        public bool IsSyncAttr()
        {
            // The parameter code is the last dot-separated segment of the key, "SyncAttr". It is
            // looked up in the override parameter list before the full key is read from the common
            // configuration.
            var paramCode = "App.BatchPublishManager.Item.Publish.Std.SyncAttr".Split(".".ToCharArray()).Last();

            return GetFromParamAsBool("App.BatchPublishManager.Item.Publish.Std.SyncAttr", paramCode, false);
        }

        public string CreateNameForCopy(string name)
        {
            // Appends ".Copy", so "Workflow.Item.Field.Status" becomes
            // "Workflow.Item.Field.Status.Copy".
            return string.Format("{0}.Copy", name);
        }

        public string GetStatusFieldNameForCopy()
        {
            string key = CreateNameForCopy("Workflow.Item.Field.Status");
            return CommonCfgService.GetAsString(key, string.Empty);
        }

        public string GetSourceStatusFieldNameForCopy()
        {
            string key = CreateNameForCopy("Workflow.Item.Field.StatusSource");

            return CommonCfgService.GetAsString(key, string.Empty);
        }

        public string GetStatusValuePublishedForCopy()
        {
            string key = CreateNameForCopy("App.BatchPublishManager.Item.Status.Published");

            // Unlike the non-copy getter, no override and no workflow status fallback apply here.
            return CommonCfgService.GetAsString(key, string.Empty);
        }

        public string GetSourceStatusValuePublishedForCopy()
        {
            string key = CreateNameForCopy("App.BatchPublishManager.Item.Status.SourcePublished");

            var status = CommonCfgService.GetAsString(key, string.Empty);

            // An empty copy source value falls back only to the copy published status.
            return string.IsNullOrEmpty(status) ? GetStatusValuePublishedForCopy() : status;
        }

        public void SetOverrideParamValue(string name, object value)
        {
            // Adds or replaces the value; a later call with the same name wins.
            _overrideParamList[name] = value;
        }

        public bool IsDestFolderAllowEmpty()
        {
            return GetAsBool("App.BatchPublishManager.DestFolder.Allow.Empty", false);
        }
    }
}
