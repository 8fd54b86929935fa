// Stand-in for the host programs the batch client drives (AutoCAD, Office): they write, with iTextSharp, the PDFs the real programs
// would write, named as they would, each page stating the source file and the sheet it stands for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Services
{
    public interface ICadService
    {
        IReadOnlyList<string> Start(AutoCadParam param);
        void CheckConfiguration();
        string GetXrefConfigurationData();
    }

    public interface IOfficeService
    {
        void Start(string localPath, List<SheetItem> sheetList, bool isSeparatePdf);
    }

    /// <summary>
    /// The drawings the AutoCAD stand-in reads are text: a line "LAYOUT name" per layout ("LAYOUT? name" for a layout never set up
    /// for printing), "SIGN text" lines for signatures; a drawing without layout lines has the one layout "Model".
    /// </summary>
    public static class CadDrawing
    {
        public const string LayoutPrefix = "LAYOUT ";
        public const string NotInitializedLayoutPrefix = "LAYOUT? ";
        public const string SignPrefix = "SIGN ";

        public static IList<SheetItem> ReadLayoutList(string path)
        {
            var layoutList = new List<SheetItem>();
            foreach (string line in File.ReadAllLines(path))
            {
                bool isInitialized = line.StartsWith(LayoutPrefix, StringComparison.Ordinal);
                if (isInitialized || line.StartsWith(NotInitializedLayoutPrefix, StringComparison.Ordinal))
                {
                    string name = line.Substring(isInitialized ? LayoutPrefix.Length : NotInitializedLayoutPrefix.Length).Trim();
                    layoutList.Add(new SheetItem { Name = name, OrderIndex = layoutList.Count, IsInitialized = isInitialized });
                }
            }
            if (layoutList.Count == 0)
            {
                layoutList.Add(new SheetItem { Name = "Model", OrderIndex = 0, IsInitialized = true });
            }
            return layoutList;
        }

        public static IList<string> ReadSignList(string path)
        {
            return File.ReadAllLines(path).Where(line => line.StartsWith(SignPrefix, StringComparison.Ordinal))
                .Select(line => line.Substring(SignPrefix.Length)).ToList();
        }

        public static void DeleteSignList(string path)
        {
            File.WriteAllLines(path, File.ReadAllLines(path).Where(line => !line.StartsWith(SignPrefix, StringComparison.Ordinal)).ToArray());
        }
    }

    public static class PublishPdfWriter
    {
        /// <summary>Writes one PDF per sheet ("name-index.pdf") when separate PDFs are asked for, else one PDF ("name.pdf") with a page per sheet.</summary>
        public static IList<string> Write(string sourcePath, string pdfFolderPath, IList<SheetItem> sheetList, bool isSeparatePdf, IList<string> extraLineList)
        {
            Directory.CreateDirectory(pdfFolderPath);
            string name = Path.GetFileNameWithoutExtension(sourcePath);
            if (isSeparatePdf && sheetList.Count > 0)
            {
                return sheetList.Select(sheet => WritePdf(Path.Combine(pdfFolderPath, name + "-" + sheet.OrderIndex + ".pdf"),
                    sourcePath, new[] { sheet }, extraLineList)).ToList();
            }
            return new[] { WritePdf(Path.Combine(pdfFolderPath, name + ".pdf"), sourcePath, sheetList, extraLineList) };
        }

        private static string WritePdf(string pdfPath, string sourcePath, IList<SheetItem> sheetList, IList<string> extraLineList)
        {
            using (var stream = new FileStream(pdfPath, FileMode.Create))
            {
                var document = new Document(PageSize.A4);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                foreach (SheetItem sheet in sheetList.DefaultIfEmpty(null))
                {
                    document.NewPage();
                    document.Add(new Paragraph(Path.GetFileName(sourcePath) + (sheet == null ? String.Empty : " - " + sheet.Name)));
                    foreach (string line in extraLineList)
                    {
                        document.Add(new Paragraph(line));
                    }
                }
                document.Close();
            }
            return pdfPath;
        }

        /// <summary>The folder the PDF of a downloaded source goes to: the PDF folder beside the source's folder.</summary>
        public static string GetPdfFolderPath(string sourcePath, ICfgService cfgService)
        {
            string folderName = cfgService.GetAsString("App.BatchPublishManager.Item.Publish.FolderName.Pdf", String.Empty);
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(sourcePath))),
                String.IsNullOrEmpty(folderName) ? "PDF" : folderName);
        }
    }

    public class CadService : ICadService
    {
        private readonly IOptionService _optionService;
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly ICfgService _cfgService;

        public CadService(IOptionService optionService, ILocalStorageRootPathService localStorageRootPathService, ICfgService cfgService)
        {
            _optionService = optionService;
            _localStorageRootPathService = localStorageRootPathService;
            _cfgService = cfgService;
        }

        public void CheckConfiguration()
        {
            string autoCadPath = _optionService.GetAutoCadPath();
            if (String.IsNullOrEmpty(autoCadPath) || !File.Exists(autoCadPath))
            {
                throw new InvalidOperationException("AutoCAD is not configured: set the path of its program in the options (" + autoCadPath + ").");
            }
        }

        public string GetXrefConfigurationData()
        {
            return _optionService.GetLspFilePath() ?? String.Empty;
        }

        /// <summary>Publishes the selected layouts of each drawing (all set-up layouts when none is selected); returns the PDF folders.</summary>
        public IReadOnlyList<string> Start(AutoCadParam param)
        {
            CheckHelper.CheckNull(param, nameof(param));

            var folderList = new List<string>();
            string localRoot = _localStorageRootPathService.Get();
            foreach (LocalFileItem item in param.ItemList)
            {
                IList<SheetItem> sheetList = item.SheetList ?? CadDrawing.ReadLayoutList(item.LocalPath).Where(sheet => sheet.IsInitialized).ToList();
                if (param.IsCreateCopyEnabled && param.IsCreateCopy)
                {
                    string copyPath = _localStorageRootPathService.GetForCopy() + Path.GetFullPath(item.LocalPath).Substring(localRoot.Length);
                    IOHelper.CreateDirectoryListInPath(copyPath);
                    File.Copy(item.LocalPath, copyPath, true);
                    Publish(copyPath, sheetList, param.IsCreatePdf, param.IsSeparatePdf, param.IsDeleteSignForCopy);
                }
                string folderPath = Publish(item.LocalPath, sheetList, param.IsCreatePdf, param.IsSeparatePdf, param.IsDeleteSign);
                if (folderPath != null && !folderList.Contains(folderPath))
                {
                    folderList.Add(folderPath);
                }
            }
            return folderList;
        }

        private string Publish(string drawingPath, IList<SheetItem> sheetList, bool isCreatePdf, bool isSeparatePdf, bool isDeleteSign)
        {
            if (isDeleteSign)
            {
                CadDrawing.DeleteSignList(drawingPath);
            }
            if (!isCreatePdf)
            {
                return null;
            }
            string folderPath = PublishPdfWriter.GetPdfFolderPath(drawingPath, _cfgService);
            PublishPdfWriter.Write(drawingPath, folderPath, sheetList, isSeparatePdf, CadDrawing.ReadSignList(drawingPath));
            return folderPath;
        }
    }

    public class OfficeService : IOfficeService
    {
        private readonly IFileSheetListService _fileSheetListService;
        private readonly ICfgService _cfgService;

        public OfficeService(IFileSheetListService fileSheetListService, ICfgService cfgService)
        {
            _fileSheetListService = fileSheetListService;
            _cfgService = cfgService;
        }

        /// <summary>Prints a document, or the selected sheets of a workbook (all visible sheets when none is selected), to PDF.</summary>
        public void Start(string localPath, List<SheetItem> sheetList, bool isSeparatePdf)
        {
            CheckHelper.CheckNull(localPath, nameof(localPath));

            IList<SheetItem> printList = sheetList ?? _fileSheetListService.Create(localPath).Where(sheet => sheet.IsInitialized).ToList();
            PublishPdfWriter.Write(localPath, PublishPdfWriter.GetPdfFolderPath(localPath, _cfgService), printList, isSeparatePdf, new string[0]);
        }
    }
}
