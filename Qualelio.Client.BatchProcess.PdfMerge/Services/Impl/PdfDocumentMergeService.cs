/*
 * Concatenates PDF files, in list order, into one new PDF using iTextSharp's PdfCopy. The
 * bookmarks of each source are collected with their page numbers shifted to match the pages' new
 * positions, and they are written as the output outline once all files are copied. The document,
 * the copy writer and each reader are closed in finally blocks, so files are released even when a
 * merge fails.
 */
using System.Collections.Generic;
using System.IO;
using System.util;
using Qualelio.Client.Common.Util;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class PdfDocumentMergeService : IPdfDocumentMergeService
    {
        public void MergeFileList(string pathToSave, IList<string> pathList)
        {
            CheckHelper.CheckNull(pathToSave, nameof(pathToSave));
            CheckHelper.CheckNull(pathList, nameof(pathList));

            var document = new Document();
            try
            {
                // FileMode.Create overwrites any existing file at pathToSave.
                using (var stream = File.Open(pathToSave, FileMode.Create, FileAccess.Write))
                {
                    MergeIntoStream(pathList, document, stream);
                }
            }
            finally
            {
                // Runs even if opening the output file fails, after the using block has already
                // disposed the stream.
                document.Close();
            }
        }

        private static void MergeIntoStream(IList<string> pathList, Document document, Stream stream)
        {
            CheckHelper.CheckNull(pathList, nameof(pathList));
            CheckHelper.CheckNull(document, nameof(document));
            CheckHelper.CheckNull(stream, nameof(stream));

            var copy = new PdfCopy(document, stream);
            try
            {
                // The document has to be opened after the PdfCopy is attached and before any page
                // is added.
                document.Open();
                AddDocumentList(pathList, copy);
            }
            finally
            {
                copy.Close();
            }
        }

        private static void AddDocumentList(IList<string> pathList, PdfCopy copy)
        {
            CheckHelper.CheckNull(pathList, nameof(pathList));
            CheckHelper.CheckNull(copy, nameof(copy));

            // Bookmarks from all sources are gathered here and assigned once at the end. With no
            // bookmarks, Outlines is left unset.
            var bookmarkList = new List<INullValueDictionary<string, object>>();

            foreach (var file in pathList)
            {
                AddDocument(file, copy, bookmarkList);
            }

            if (bookmarkList.Count > 0)
            {
                copy.Outlines = bookmarkList;
            }
        }

        private static void AddDocument(string file, PdfCopy copy, List<INullValueDictionary<string, object>> bookmarkList)
        {
            CheckHelper.CheckNull(file, nameof(file));
            CheckHelper.CheckNull(copy, nameof(copy));
            CheckHelper.CheckNull(bookmarkList, nameof(bookmarkList));


            var reader = new PdfReader(file);
            try
            {
                AddDocument(copy, reader, bookmarkList);
            }
            finally
            {
                // FreeReader writes out and releases what the copy holds from this reader before
                // the reader itself is closed.
                copy.FreeReader(reader);
                reader.Close();
            }
        }

        private static void AddDocument(PdfCopy copy, PdfReader reader, List<INullValueDictionary<string, object>> bookmarkList)
        {
            CheckHelper.CheckNull(copy, nameof(copy));
            CheckHelper.CheckNull(reader, nameof(reader));
            CheckHelper.CheckNull(bookmarkList, nameof(bookmarkList));

            // Bookmarks are read before this file's pages are added, so CurrentPageNumber still
            // points at this file's first output page.
            AddBookmarkList(copy, reader, bookmarkList);

            // PDF page numbers are 1-based, so the loop runs from 1 to NumberOfPages inclusive.
            for (var i = 1; i <= reader.NumberOfPages; i++)
            {
                var page = copy.GetImportedPage(reader, i);
                copy.AddPage(page);
            }
        }

        private static void AddBookmarkList(PdfCopy copy, PdfReader reader, List<INullValueDictionary<string, object>> bookmarkList)
        {
            var bookmark = SimpleBookmark.GetBookmark(reader);
            if (bookmark == null)
            {
                return;
            }

            // CurrentPageNumber is the next page to be written. For example, if earlier files
            // added 5 pages it is 6, the shift is 5, and a bookmark to page 1 becomes page 6. A
            // null range shifts every bookmark.
            SimpleBookmark.ShiftPageNumbers(bookmark, copy.CurrentPageNumber - 1, null);

            foreach (var current in bookmark)
            {
                bookmarkList.Add(current);
            }
        }
    }
}
