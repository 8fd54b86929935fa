/*
 * Tests for the Std plug-in covering local-disk publishing, adding and checking rows, sheet
 * selection, option storage and name templates, each run on a fresh TestLibrary. CreateLibrary
 * lays per-test settings over two defaults: workflow status off and the publish name
 * "[Number]_[Title]". CreateViewModel fills a PluginViewModel with one drawing and one PDF.
 * PublishToDisk writes the process cfg from that view model and runs the disk steps in order.
 * ListFiles and ReadPageTextList read the results back, and WriteWorkbook builds a small
 * spreadsheet package for the sheet tests.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using iTextSharp.text.pdf;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Std;
using Qualelio.Client.BatchProcess.Std.Commands;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Xunit;

namespace Qualelio.Client.BatchProcess.Tests.Std
{
    /// <summary>
    /// Every test disposes its TestLibrary, so no state is carried from one test to the next.
    /// </summary>
    public class StdTests
    {
        /// <summary>
        /// In these tests the drawing yields PDF pages only for Floor and Roof: the published PDF
        /// has two pages, so the LAYOUT? Draft line gives none. The SIGN line's text is expected on
        /// the first page.
        /// </summary>
        private const string Drawing = "LAYOUT Floor\nLAYOUT Roof\nLAYOUT? Draft\nSIGN Tanaka\n";

        /// <summary>
        /// Per-test entries are assigned after the defaults and so replace them; a null cfg leaves
        /// only the two defaults.
        /// </summary>
        private static TestLibrary CreateLibrary(IDictionary<string, string> cfg = null)
        {
            var allCfg = new Dictionary<string, string>
            {
                { "Workflow.Item.Status.Enabled", "false" },
                { "App.BatchPublishManager.Item.Field.PublishName", "[Number]_[Title]" }
            };
            foreach (var pair in cfg ?? new Dictionary<string, string>())
            {
                allCfg[pair.Key] = pair.Value;
            }
            return new TestLibrary(typeof(PluginAction).Assembly, allCfg);
        }

        /// <summary>
        /// nameValueList holds name, value pairs, so an odd count makes nameValueList[i + 1] throw.
        /// The item is re-read by path so the caller sees the updated fields.
        /// </summary>
        private static ILibraryItem WithFields(TestLibrary library, ILibraryItem item, params string[] nameValueList)
        {
            library.Store.Update(item.ServerRelativePath, data =>
            {
                for (int i = 0; i < nameValueList.Length; i += 2)
                {
                    data.Fields[nameValueList[i]] = nameValueList[i + 1];
                }
            });
            return library.Store.Get(item.ServerRelativePath);
        }

        // A drawing and a PDF in the library, listed as the plug-in lists them.
        private static PluginViewModel CreateViewModel(TestLibrary library)
        {
            // The Sheet field lists Floor, Roof and Draft separated by ";#", and the name template
            // turns these fields into D-01_Plan.
            var drawing = WithFields(library, library.File("/P/A/plan.dwg", Drawing), "Number", "D-01", "Title", "Plan", "Sheet", "Floor;#Roof;#Draft");
            // The "/" in "Spec/v2" is dropped from the generated name, which gives
            // S-02_Specv2.pdf.
            var pdf = WithFields(library, library.Pdf("/P/A/spec.pdf", 1), "Number", "S-02", "Title", "Spec/v2");
            var viewModel = library.Resolve<PluginViewModel>();
            // Rows are added through the same add service the plug-in uses, so they get its status
            // and generated names.
            library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, new List<ILibraryItem> { drawing, pdf });
            return viewModel;
        }

        // The process configuration ExecuteCommand.InitProcessCfg writes.
        private static void InitProcessCfg(TestLibrary library, PluginViewModel viewModel)
        {
            // Copy creation is written as true only when copying is both enabled and chosen, while
            // copy.enabled records the enabled state alone.
            library.Resolve<IProcessCfgService>().Init(new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("cfg.process.std.publish.target", viewModel.PublishTarget),
                new KeyValuePair<string, object>("cfg.process.std.publish.pdf", viewModel.IsPublishPdf),
                new KeyValuePair<string, object>("cfg.process.std.separate.pdf", viewModel.IsSeparatePdf),
                new KeyValuePair<string, object>("cfg.process.std.publish.editable", viewModel.IsPublishEditableFormat),
                new KeyValuePair<string, object>("cfg.process.std.publish.item.list", viewModel.ItemList),
                new KeyValuePair<string, object>("cfg.process.std.publish.copy.create", viewModel.IsCreateCopyEnabled && viewModel.IsCreateCopy),
                new KeyValuePair<string, object>("cfg.process.std.publish.copy.enabled", viewModel.IsCreateCopyEnabled),
                new KeyValuePair<string, object>("cfg.process.std.publish.target.copy", viewModel.PublishTargetCopy)
            });
        }

        // The steps ProcessService adds for the local-disk target, in its order, up to the disk copy.
        private static void PublishToDisk(TestLibrary library, PluginViewModel viewModel, string diskPath)
        {
            // The target must be set before InitProcessCfg, which copies it from the view model
            // into the cfg.
            viewModel.PublishTarget = PublishTarget.LocalDisk;
            library.Resolve<ILocalDiscDestPathService>().Set(diskPath);
            InitProcessCfg(library, viewModel);
            var itemList = viewModel.ItemList.Select(item => item.LibraryItem).ToList();
            var token = CancellationToken.None;
            library.Resolve<ILocalStorageRootPathService>().InitLocalStorageRootSubFolderPath();
            library.Resolve<ILocalStorageRootPathService>().InitLocalStorageRootSubFolderPathForCopy();
            library.Resolve<IRemoveTempFileListService>().Process();
            library.Resolve<IGetItemListService>().Process(itemList, token);
            library.Resolve<IExternalAppItemListService>().Process(itemList, token);
            // Without editable output the sources are removed before the disk step, so only PDFs
            // reach the disk, as the theory below checks.
            if (!viewModel.IsPublishEditableFormat)
            {
                library.Resolve<IRemoveSourceService>().Process(itemList, token);
            }
            library.Resolve<IAddToDiskListService>().Process(itemList, token);
        }

        /// <summary>
        /// Returns paths relative to folderPath with forward slashes, sorted; for example
        /// &lt;disk&gt;/PDF/D-01_Plan.pdf becomes "PDF/D-01_Plan.pdf". The + 1 skips the separator,
        /// so folderPath must not end with one.
        /// </summary>
        private static string[] ListFiles(string folderPath)
        {
            return Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories)
                .Select(path => path.Substring(folderPath.Length + 1).Replace('\\', '/')).OrderBy(path => path).ToArray();
        }

        /// <summary>
        /// Each page's raw content stream is decoded as ASCII so plain text drawn on the page can
        /// be matched with Contains. iTextSharp page numbers start at 1, hence the range.
        /// </summary>
        private static string[] ReadPageTextList(string pdfPath)
        {
            var reader = new PdfReader(pdfPath);
            string[] pageList = Enumerable.Range(1, reader.NumberOfPages).Select(page => Encoding.ASCII.GetString(reader.GetPageContent(page))).ToArray();
            reader.Close();
            return pageList;
        }

        /// <summary>
        /// With editable files on, the drawing is also copied to DWG/ under its generated name.
        /// Both PDFs always go to PDF/, and the drawing's PDF has two pages whose headers combine
        /// the file name and the layout name.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PublishToDiskWritesThePdfsUnderTheNewNamesAndTheEditableFilesOnlyWhenAsked(bool isEditable)
        {
            using (TestLibrary library = CreateLibrary())
            {
                PluginViewModel viewModel = CreateViewModel(library);
                viewModel.IsPublishEditableFormat = isEditable;
                string diskPath = Path.Combine(library.HomePath, "Disk");

                PublishToDisk(library, viewModel, diskPath);

                var expected = new List<string> { "PDF/D-01_Plan.pdf", "PDF/S-02_Specv2.pdf" };
                if (isEditable)
                {
                    expected.Insert(0, "DWG/D-01_Plan.dwg");
                }
                Assert.Equal(expected, ListFiles(diskPath));
                string[] pageList = ReadPageTextList(Path.Combine(diskPath, "PDF", "D-01_Plan.pdf"));
                Assert.Equal(2, pageList.Length);
                Assert.Contains("D-01_Plan.dwg - Floor", pageList[0]);
                Assert.Contains("Tanaka", pageList[0]);
                Assert.Contains("D-01_Plan.dwg - Roof", pageList[1]);
            }
        }

        /// <summary>
        /// A PDF source is not removed when editable output is off even if its extension is ".PDF",
        /// and the written name keeps the upper-case extension.
        /// </summary>
        [Fact]
        public void PublishToDiskWithoutEditableFilesKeepsAPdfWhoseExtensionIsUpperCase()
        {
            using (TestLibrary library = CreateLibrary())
            {
                var viewModel = library.Resolve<PluginViewModel>();
                var scan = WithFields(library, library.Pdf("/P/A/scan.PDF", 1), "Number", "S-03", "Title", "Scan");
                library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, new List<ILibraryItem> { scan });
                viewModel.IsPublishEditableFormat = false;
                string diskPath = Path.Combine(library.HomePath, "Disk");

                PublishToDisk(library, viewModel, diskPath);

                Assert.Equal(new[] { "PDF/S-03_Scan.PDF" }, ListFiles(diskPath));
            }
        }

        /// <summary>
        /// /Proj is a Project when the row is added but a plain Folder by publish time, and the
        /// file is then written straight under PDF/ with no hierarchy folders.
        /// </summary>
        [Fact]
        public void PublishToDiskOfAnItemWhoseFolderLeftTheHierarchyRootWritesItWithoutHierarchyFolders()
        {
            using (TestLibrary library = CreateLibrary(new Dictionary<string, string> { { "App.BatchPublishManager.Item.Parent.ContentType.HierarchyRoot", "Project" } }))
            {
                library.Folder("/Proj");
                library.Store.Update("/Proj", data => data.ContentType = "Project");
                var viewModel = library.Resolve<PluginViewModel>();
                var spec = WithFields(library, library.Pdf("/Proj/A/spec.pdf", 1), "Number", "S-02", "Title", "Spec");
                library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, new List<ILibraryItem> { spec });
                library.Store.Update("/Proj", data => data.ContentType = "Folder");
                string diskPath = Path.Combine(library.HomePath, "Disk");

                PublishToDisk(library, viewModel, diskPath);

                Assert.Equal(new[] { "PDF/S-02_Spec.pdf" }, ListFiles(diskPath));
            }
        }

        /// <summary>
        /// With the sheet template, separate PDFs and Roof deselected, only the Floor sheet is
        /// written, as "D-01-Floor.pdf" with a single page.
        /// </summary>
        [Fact]
        public void SeparatePdfsOfTheSelectedLayoutsTakeTheSheetNames()
        {
            using (TestLibrary library = CreateLibrary(new Dictionary<string, string> { { "App.BatchPublishManager.Item.Field.PublishName.Sheet", "[Number]-[Sheet]" } }))
            {
                PluginViewModel viewModel = CreateViewModel(library);
                // Removing index 1 drops the PDF row, which leaves only the drawing.
                viewModel.ItemList.RemoveAt(1);
                LibraryItemViewModel row = viewModel.ItemList[0];
                row.SheetList = new System.Collections.ObjectModel.ObservableCollection<SheetViewModel>(
                    library.Resolve<IFileSheetListService>().Create(library.Store.ToLocalPath(row.LibraryItem.ServerRelativePath))
                        .Select(sheet => new SheetViewModel(sheet.Name) { IsInitialized = sheet.IsInitialized }));
                row.SheetList[1].IsSelected = false;
                viewModel.IsSeparatePdf = true;
                viewModel.IsPublishEditableFormat = false;
                string diskPath = Path.Combine(library.HomePath, "Disk");

                PublishToDisk(library, viewModel, diskPath);

                Assert.Equal(new[] { "PDF/D-01-Floor.pdf" }, ListFiles(diskPath));
                Assert.Contains("Floor", ReadPageTextList(Path.Combine(diskPath, "PDF", "D-01-Floor.pdf")).Single());
            }
        }

        /// <summary>
        /// The copy template names the copied sources D-01_copy.dwg and S-02_copy.pdf, while the
        /// PDF made from the drawing keeps its main name D-01_Plan.pdf.
        /// </summary>
        [Fact]
        public void CopyToDiskTakesTheCopyNamesOfTheSources()
        {
            using (TestLibrary library = CreateLibrary(new Dictionary<string, string> { { "App.BatchPublishManager.Item.Field.PublishName.Copy", "[Number]_copy" } }))
            {
                PluginViewModel viewModel = CreateViewModel(library);
                string diskPath = Path.Combine(library.HomePath, "Disk");
                string copyPath = Path.Combine(library.HomePath, "DiskCopy");
                PublishToDisk(library, viewModel, diskPath);
                library.Resolve<ILocalDiscDestPathService>().SetForCopy(copyPath);

                library.Resolve<ICopyItemListService>().Process(CancellationToken.None);
                library.Resolve<IAddToDiskListService>().ProcessCopy(viewModel.ItemList.Select(item => item.LibraryItem).ToList(), CancellationToken.None);

                Assert.Equal(new[] { "DWG/D-01_copy.dwg", "PDF/D-01_Plan.pdf", "PDF/S-02_copy.pdf" }, ListFiles(copyPath));
            }
        }

        /// <summary>
        /// Of three new items, the exception reports two reasons in order, unsupported extension
        /// then duplicate in target. notes.txt is listed as a third row with status
        /// InvalidExtension and no generated name, while the first two rows stay Ready.
        /// </summary>
        [Fact]
        public void AddingItemsRefusesNoExtensionAndDuplicatesAndListsTheRestWithStatusAndNewName()
        {
            using (TestLibrary library = CreateLibrary())
            {
                PluginViewModel viewModel = CreateViewModel(library);
                ILibraryItem readme = library.File("/P/A/README");
                ILibraryItem notes = library.File("/P/A/notes.txt");

                var error = Assert.Throws<InvalidAddListFromQualelioException>(() => library.Resolve<ILibraryItemListAddService>()
                    .AddItemList(viewModel.ItemList, new List<ILibraryItem> { readme, viewModel.ItemList[0].LibraryItem, notes }));

                Assert.Equal(new[] { InvalidAddFromQualelioException.Reason.UnsupportedExtension, InvalidAddFromQualelioException.Reason.DuplicateInTarget },
                    error.InvalidItemList.Select(item => item.Item2).ToArray());
                Assert.Equal(new[] { LibraryItemStatus.Ready, LibraryItemStatus.Ready, LibraryItemStatus.InvalidExtension }, viewModel.ItemList.Select(item => item.Status).ToArray());
                Assert.Equal(new[] { "D-01_Plan.dwg", "S-02_Specv2.pdf", null }, viewModel.ItemList.Select(item => item.Name));
                Assert.Equal("/P/A", viewModel.ItemList[0].ParentServerPath);
            }
        }

        /// <summary>
        /// The hierarchy root setting is given as "Project;Part;Part". Of three files under a
        /// Project, its two Part folders and an unrelated folder, two are refused with CheckParent
        /// and HierarchyRootParentCheck. Only a.dwg is kept, and the target path becomes the
        /// Project folder /Proj.
        /// </summary>
        [Fact]
        public void AddingItemsUnderAHierarchyKeepsTheHierarchyRootAndOneParentAndBuildsTheTargetPath()
        {
            using (TestLibrary library = CreateLibrary(new Dictionary<string, string>
                { { "App.BatchPublishManager.Item.Parent.ContentType.HierarchyRoot", "Project;Part;Part" } }))
            {
                foreach (string folder in new[] { "/Proj", "/Proj/P1", "/Proj/P2" })
                {
                    library.Folder(folder);
                    library.Store.Update(folder, data => data.ContentType = folder == "/Proj" ? "Project" : "Part");
                }
                var viewModel = library.Resolve<PluginViewModel>();
                var itemList = new List<ILibraryItem> { library.File("/Proj/P1/a.dwg"), library.File("/Proj/P2/b.dwg"), library.File("/Other/c.dwg") };

                var error = Assert.Throws<InvalidAddListFromQualelioException>(() =>
                    library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, itemList));
                library.Resolve<IUpdateTargetPathService>().UpdateTargetPath(viewModel);

                Assert.Equal(new[] { InvalidAddFromQualelioException.Reason.CheckParent, InvalidAddFromQualelioException.Reason.HierarchyRootParentCheck },
                    error.InvalidItemList.Select(item => item.Item2).ToArray());
                Assert.Equal("a.dwg", viewModel.ItemList.Single().LibraryItem.Name);
                Assert.Equal("/Proj", viewModel.TargetPath);
            }
        }

        /// <summary>
        /// After deselect-all the readiness check refuses with CanNotSelectAnySheetToPublish, and
        /// after select-all it passes. The last sheet, written as hidden, stays unselected even
        /// then.
        /// </summary>
        [Fact]
        public void SheetsOfAWorkbookAreSelectedAndDeselectedTogetherAndNoSheetRefusesThePublish()
        {
            using (TestLibrary library = CreateLibrary())
            {
                ILibraryItem workbook = library.File("/P/B/book.xlsx");
                WriteWorkbook(library.Store.ToLocalPath(workbook.ServerRelativePath), "Summary", "Data", "Calc");
                var viewModel = library.Resolve<PluginViewModel>();
                library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, new List<ILibraryItem> { workbook });
                LibraryItemViewModel row = viewModel.ItemList[0];
                row.SheetList = new System.Collections.ObjectModel.ObservableCollection<SheetViewModel>(
                    library.Resolve<IFileSheetListService>().Create(library.Store.ToLocalPath(workbook.ServerRelativePath))
                        .Select(sheet => new SheetViewModel(sheet.Name) { IsInitialized = sheet.IsInitialized }));
                // Both sheet commands act on the selected rows, so the row is selected first.
                viewModel.SelectedItemList.Add(row);
                viewModel.PublishTarget = PublishTarget.LocalDisk;
                viewModel.TargetPath = library.HomePath;

                library.Resolve<DeselectAllSheetListCommand>().Execute(viewModel);
                var error = Assert.Throws<BatchProcessManagerStartInvalidException>(() => library.Resolve<IProcessValidationService>().CheckReadyToPublish(viewModel));
                library.Resolve<SelectAllSheetListCommand>().Execute(viewModel);
                library.Resolve<IProcessValidationService>().CheckReadyToPublish(viewModel);

                Assert.Equal(BatchProcessManagerStartInvalidException.Reason.CanNotSelectAnySheetToPublish, error.ErrorReason);
                Assert.Equal(new[] { "Summary", "Data", "Calc" }, row.SheetList.Select(sheet => sheet.SheetName));
                Assert.Equal(new[] { true, true, false }, row.SheetList.Select(sheet => sheet.IsSelected));
            }
        }

        /// <summary>
        /// An empty list, a row that is not Ready, a missing library folder and a disk target with
        /// no disk path are each refused with their own reason. In the disk case the library folder
        /// is set, so the refusal comes from the disk path alone.
        /// </summary>
        [Theory]
        [InlineData("empty", BatchProcessManagerStartInvalidException.Reason.NoLibraryItemInList)]
        [InlineData("not ready", BatchProcessManagerStartInvalidException.Reason.WrongStatus)]
        [InlineData("no library folder", BatchProcessManagerStartInvalidException.Reason.TargetFolderNotSet)]
        [InlineData("no disk folder", BatchProcessManagerStartInvalidException.Reason.TargetFolderNotSet)]
        public void PublishIsRefusedWhenNotReady(string problem, BatchProcessManagerStartInvalidException.Reason reason)
        {
            using (TestLibrary library = CreateLibrary())
            {
                var viewModel = library.Resolve<PluginViewModel>();
                if (problem != "empty")
                {
                    library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, new List<ILibraryItem> { library.Pdf("/P/a.pdf", 1) });
                }
                if (problem == "not ready")
                {
                    viewModel.ItemList[0].Status = LibraryItemStatus.InvalidStatusValue;
                }
                viewModel.PublishTarget = problem == "no disk folder" ? PublishTarget.LocalDisk : PublishTarget.Qualelio;
                library.Resolve<IDestPathService>().RootDestFolder = problem == "no library folder" ? null : library.Folder("/Out");

                var error = Assert.Throws<BatchProcessManagerStartInvalidException>(() => library.Resolve<IProcessValidationService>().CheckReadyToPublish(viewModel));

                Assert.Equal(reason, error.ErrorReason);
            }
        }

        /// <summary>
        /// The plug-in entry point returns the main view model, and its texts are filled only when
        /// InitLocalizedTextCommand runs.
        /// </summary>
        [Fact]
        public void MainWindowShowsTheDesignerTexts()
        {
            using (TestLibrary library = CreateLibrary())
            {
                var viewModel = (PluginViewModel)new PluginAction().Execute(library.Container, "");
                viewModel.InitLocalizedTextCommand.Execute(viewModel);

                Assert.Equal("ファイル一括登録 - Qualelio への登録", viewModel.WindowTitle);
                Assert.Equal("状態", viewModel.ProcessName);
            }
        }

        /// <summary>
        /// Options are read from ClientSettings into the form, changed, and applied back to
        /// ClientSettings. Publish choices are saved from one view model and restored into another
        /// resolved afterwards, with the copy-enabled state coming from the config.
        /// </summary>
        [Fact]
        public void OptionsAreLoadedAndAppliedAndPublishOptionsRestored()
        {
            using (TestLibrary library = CreateLibrary(new Dictionary<string, string> { { "App.BatchPublishManager.Item.Publish.Std.CreateCopyEnabled", "true" } }))
            {
                var optionViewModel = library.Resolve<PluginOptionViewModel>();
                library.Resolve<InitOptionFormDataCommand>().Execute(optionViewModel);
                Assert.Equal(ClientSettings.Load().LocalStorageRoot, optionViewModel.LocalDataPath);
                optionViewModel.LocalDataPath = Path.Combine(library.HomePath, "Storage2");
                optionViewModel.AutoCadPath = "/opt/acad/acad.exe";
                optionViewModel.LspPath = "/opt/acad/publish.lsp";
                var viewModel = library.Resolve<PluginViewModel>();
                viewModel.IsPublishPdf = false;
                viewModel.IsSeparatePdf = true;

                library.Resolve<ApplyOptionCommand>().Execute(optionViewModel);
                library.Resolve<IViewModelSerializeService>().Save(viewModel);
                var restored = library.Resolve<PluginViewModel>();
                library.Resolve<InitPublishOptionCommand>().Execute(restored);

                ClientSettings settings = ClientSettings.Load();
                Assert.Equal(new[] { optionViewModel.LocalDataPath, "/opt/acad/acad.exe", "/opt/acad/publish.lsp" },
                    new[] { settings.LocalStorageRoot, settings.AutoCadPath, settings.LspFilePath });
                Assert.False(restored.IsPublishPdf);
                Assert.True(restored.IsSeparatePdf);
                Assert.True(restored.IsCreateCopyEnabled);
            }
        }

        /// <summary>
        /// Title is "Plan: A?" and its ":" and "?" are dropped. A bare field name and bracketed
        /// fields both take field values. A sheet index picks Floor or Roof from the Sheet list,
        /// with -1 giving the first entry. A template naming no known field falls back to the file
        /// name plan.dwg.
        /// </summary>
        [Theory]
        [InlineData("Title", ".dwg", -1, "Plan A.dwg")]
        [InlineData("[Number]_[Title]", ".dwg", -1, "D-01_Plan A.dwg")]
        [InlineData("[Number]-[Sheet]", ".pdf", 1, "D-01-Roof.pdf")]
        [InlineData("[Number]-[Sheet]", ".pdf", -1, "D-01-Floor.pdf")]
        [InlineData("Missing", ".dwg", -1, "plan.dwg")]
        public void NameTemplatesTakeFieldValuesSheetValuesAndDropInvalidCharacters(string template, string extension, int sheetIndex, string expected)
        {
            using (TestLibrary library = CreateLibrary())
            {
                var item = WithFields(library, library.File("/P/plan.dwg"), "Number", "D-01", "Title", "Plan: A?", "Sheet", "Floor;#Roof");

                Assert.Equal(expected, library.Resolve<INameService>().GetItemName(item, template, extension, sheetIndex));
            }
        }

        /// <summary>
        /// Writes a minimal spreadsheet package: content types, the root relationship, a workbook
        /// listing one sheet per name with ids 1..n, its relationships, and an empty part for each
        /// sheet. Disposing the archive also disposes the file stream.
        /// </summary>
        private static void WriteWorkbook(string path, params string[] sheetNameList)
        {
            const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            using (var archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                var sheetList = sheetNameList.Select((name, index) => new { Name = name, Id = index + 1 }).ToList();
                Add(archive, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + string.Concat(sheetList.Select(s => "<Override PartName=\"/xl/worksheets/sheet" + s.Id
                        + ".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>")) + "</Types>");
                Add(archive, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add(archive, "xl/workbook.xml", "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + rel + "\"><sheets>"
                    + string.Concat(sheetList.Select(s => "<sheet name=\"" + s.Name + "\" sheetId=\"" + s.Id + "\" r:id=\"rId" + s.Id + "\""
                        + (s.Id == sheetList.Count ? " state=\"hidden\"" : "") + "/>")) + "</sheets></workbook>");
                Add(archive, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + string.Concat(sheetList.Select(s => "<Relationship Id=\"rId" + s.Id + "\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet" + s.Id + ".xml\"/>"))
                    + "</Relationships>");
                foreach (var sheet in sheetList)
                {
                    Add(archive, "xl/worksheets/sheet" + sheet.Id + ".xml", "<worksheet xmlns=\"" + main + "\"><sheetData/></worksheet>");
                }
            }
        }

        /// <summary>
        /// Writes one entry as UTF-8 without a byte-order mark, behind an XML declaration. The
        /// writer is disposed before the next entry is created, since an archive in Create mode
        /// allows only one open entry at a time.
        /// </summary>
        private static void Add(ZipArchive archive, string name, string xml)
        {
            using (var writer = new StreamWriter(archive.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
            }
        }
    }
}
