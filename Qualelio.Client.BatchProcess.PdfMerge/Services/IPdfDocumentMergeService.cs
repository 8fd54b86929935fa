/*
 * Merges the files at the given list of paths into one file saved at pathToSave.
 */
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IPdfDocumentMergeService
    {
        void MergeFileList(string pathToSave, IList<string> pathList);

    }
}
