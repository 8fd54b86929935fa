/*
 * Read access to the standard process configuration, plus SetOverrideParamValue, which
 * InitDataCommand uses to push command-line argument values in as overrides for later reads. Many
 * getters come in pairs, one for the published item and one ending in Copy, or take an optional
 * extension argument. GetAsBool and GetAsInt read arbitrary codes and fall back to a default.
 * IsTargetPathAutoConstructed is what the delete commands and InitDataCommand check before
 * clearing or enabling the target path.
 */
using System.Collections.Generic;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface ICfgService
    {
        string GetStatusValuePublished();

        string GetSourceStatusValuePublished();

        IReadOnlyList<string> GetStatusValueListApproved();

        string GetPublishNameFieldName();

        string GetPublishNameFieldName(string ext);

        string GetPublishNameFieldNameCopy();

        string GetPublishNameFieldNameCopy(string ext);

        string GetStatusFieldName();

        string GetSourceStatusFieldName();

        bool IsStatusFieldCheckEnabled();

        string GetHierarchyRootParentContentType();

        string GetHierarchyRootParentContentTypeDest();

        string GetHierarchyRootParentPublishNameField();

        IList<string> GetHierarchyRootParentContentTypeList();

        IList<string> GetContentTypeStatusFieldListBeforePublish();

        IList<string> GetContentTypeStatusFieldListAfterPublish();

        IList<string> GetCopyFieldExcludeList();

        bool IsTargetPathAutoConstructed();

        bool IsDisplayPublishOptionsFormEnabled();

        string GetPublishPdfFolderName();

        string GetPublishSourceFolderName();

        bool GetContentTypeEnabled();

        string GetSourceGuidFieldName();

        string GetContentTypeFieldValue(string defValue);

        bool IsSeparatePdf();

        IList<string> GetValidExtensionList();

        string GetPublishNameSheet();

        string GetPublishNameSheetCopy();

        bool GetProcessItemInvalidExtension();

        bool GetAsBool(string code, bool defaultValue);

        int GetAsInt(string code, int defaultValue);

        /// <summary>
        /// The value is typed as object, so callers pass booleans, numbers and strings alike, as
        /// InitDataCommand does.
        /// </summary>
        void SetOverrideParamValue(string name, object value);

        string GetChildProcessList();

        bool IsCreateCopyEnabled();

        string CreateNameForCopy(string name);

        string GetStatusFieldNameForCopy();

        string GetSourceStatusFieldNameForCopy();

        string GetStatusValuePublishedForCopy();

        string GetSourceStatusValuePublishedForCopy();

        bool IsSyncAttr();

        bool IsDestFolderAllowEmpty();
    }
}
