/*
 * Reads plugin settings: revision field, merged-file placement, status field and value, and PDF
 * folder name.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface ICfgService
    {
        string GetRevisionFieldStaticName();

        bool IsMergedFileOnSameLevel();

        string GetStatusFieldName();

        string GetMergedFileStatus();

        string GetPublishPdfFolderName();
    }
}
