/*
 * Reads five PdfMerge settings from the common configuration service under fixed keys. String
 * settings default to an empty string and the same-level flag defaults to false.
 */
using Qualelio.Client.BatchProcess.Utils;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class CfgService : ICfgService
    {
        public string GetRevisionFieldStaticName()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Field.Revision", string.Empty);
        }

        public bool IsMergedFileOnSameLevel()
        {
            return CommonCfgService.GetAsBool("App.BatchPublishManager.MergePdf.File.Position.SameLevel", false);
        }

        public string GetStatusFieldName()
        {
           return CommonCfgService.GetAsString("Workflow.Item.Field.Status", string.Empty);
        }

        public string GetMergedFileStatus()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Status.Merged", string.Empty);
        }

        public string GetPublishPdfFolderName()
        {
            return CommonCfgService.GetAsString("App.BatchPublishManager.Item.Publish.FolderName.Pdf", string.Empty);
        }

        /// <summary>
        /// Looked up by name from the Spring factory on each access, so every getter reads through
        /// the shared common configuration service.
        /// </summary>
        private static Qualelio.Client.Common.Service.ICfgService CommonCfgService => SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>("CfgService");
    }
}
