/*
 * Checks the PDF merge plug-in of the batch process by driving its services, view models and
 * commands against a TestLibrary. That library is built from the plug-in's assembly and a
 * configuration map, and its Store keeps library items as local files that the tests open again.
 * The job test resolves the remove-temp-file, get, item-list, add and set-status services and
 * calls them in run order on one shared item list. The add step fills the list that the status
 * step then receives. The other tests cover adding to the list, reordering, localized titles,
 * saved options and the checks made before a run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using iTextSharp.text.pdf;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.PdfMerge;
using Qualelio.Client.BatchProcess.PdfMerge.Commands;
using Qualelio.Client.BatchProcess.PdfMerge.Services;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Xunit;

namespace Qualelio.Client.BatchProcess.Tests.PdfMerge
{
    public class PdfMergeTests
    {
        /// <summary>
        /// Passes the assembly holding PluginAction so the library is built for the merge plug-in;
        /// cfg may stay null, as most tests here leave it.
        /// </summary>
        private static TestLibrary CreateLibrary(IDictionary<string, string> cfg = null)
        {
            return new TestLibrary(typeof(PluginAction).Assembly, cfg);
        }

        [Fact]
        public void MergeJobUploadsOnePdfPerFolderWithStatusAndShiftedBookmarks()
        {
            // Maps the status field to the column named Status and the merged status to "7", which
            // the merged item must carry at the end.
            var cfg = new Dictionary<string, string> { { "Workflow.Item.Field.Status", "Status" }, { "Workflow.Item.Status.Merged", "7" } };
            using (TestLibrary library = CreateLibrary(cfg))
            {
                // The destination root is /Projects while both sources sit in /Projects/Site/A;
                // the assertions expect a single merged file in /Projects/Site whose name starts
                // with "Projects-Site ".
                ILibraryFolder dest = library.Folder("/Projects");
                // a.pdf has 2 pages and comes first, and b.pdf has 1 page and one bookmark,
                // B-mark, so in the merged file that bookmark must point at page 2 + 1 = 3.
                var itemList = new List<ILibraryItem>
                {
                    library.Pdf("/Projects/Site/A/a.pdf", 2),
                    library.Pdf("/Projects/Site/A/b.pdf", 1, "B-mark")
                };
                // The destination root and the local storage subfolder are set up before the first
                // pipeline step is called.
                library.Resolve<IDestPathService>().RootDestFolder = dest;
                library.Resolve<ILocalStorageRootPathService>().InitLocalStorageRootSubFolderPath();
                var uploadedList = new List<ILibraryItem>();

                // The steps share itemList and run in this order; uploadedList starts empty, is
                // filled by the add step and is the only list the status step is given.
                library.Resolve<IRemoveTempFileListService>().Process();
                library.Resolve<IGetItemListService>().Process(itemList, CancellationToken.None);
                library.Resolve<IItemListService>().Process(itemList, CancellationToken.None);
                library.Resolve<IAddItemListService>().Process(itemList, uploadedList, CancellationToken.None);
                library.Resolve<ISetItemListStatusService>().Process(uploadedList, CancellationToken.None);

                // Single() fails when the search finds no file or more than one, so this also
                // checks that both sources ended up in one PDF.
                string merged = Directory.GetFiles(library.Store.ToLocalPath("/Projects/Site"), "Projects-Site *.pdf").Single();
                ILibraryItem mergedItem = library.Store.Get("/Projects/Site/" + Path.GetFileName(merged));
                Assert.Equal("7", mergedItem.FieldValueList["Status"]);
                // The merged item must be among those the add step reported, matched by UniqueId.
                Assert.Contains(uploadedList, item => item.UniqueId == mergedItem.UniqueId);
                var reader = new PdfReader(merged);
                // 2 pages from a.pdf plus 1 from b.pdf.
                Assert.Equal(3, reader.NumberOfPages);
                // Page 1's raw content must hold the text of a.pdf's first page, which shows that
                // a.pdf went in first.
                Assert.Contains("a page 1", System.Text.Encoding.ASCII.GetString(reader.GetPageContent(1)));
                // The only bookmark left is b.pdf's, and its Page string begins with the page
                // number and a space, so "3 " means it was shifted past a.pdf's two pages.
                Assert.StartsWith("3 ", (string)SimpleBookmark.GetBookmark(reader).Single()["Page"]);
                reader.Close();
            }
        }

        [Fact]
        public void AddListRefusesNonPdfAndDuplicateTogetherAndAddsTheRest()
        {
            // Maps the revision field to the column Rev, which the list rows are expected to read.
            using (TestLibrary library = CreateLibrary(new Dictionary<string, string> { { "Workflow.Item.Field.Revision", "Rev" } }))
            {
                // pdf keeps the object from before the update, while the list gets a fresh copy
                // from the store that holds Rev = B.
                ILibraryFile pdf = library.Pdf("/A/a.pdf", 1);
                library.Store.Update(pdf.ServerRelativePath, data => data.Fields["Rev"] = "B");
                var viewModel = library.Resolve<PluginViewModel>();
                var service = library.Resolve<ILibraryItemListAddService>();
                service.AddList(viewModel.ItemList, new List<ILibraryItem> { library.Store.Get("/A/a.pdf") });

                // The second call mixes a text file, pdf (a.pdf again, but a different object from
                // the listed one) and b.PDF, whose upper-case extension must still count as PDF.
                var error = Assert.Throws<InvalidAddListFromQualelioException>(() => service.AddList(viewModel.ItemList,
                    new List<ILibraryItem> { library.File("/A/notes.txt"), pdf, library.Pdf("/A/b.PDF", 1) }));

                // Reasons come back in input order: notes.txt for its extension, then pdf because
                // a.pdf is already listed.
                Assert.Equal(new[] { InvalidAddFromQualelioException.Reason.UnsupportedExtension, InvalidAddFromQualelioException.Reason.DuplicateInTarget },
                    error.InvalidItemList.Select(item => item.Item2).ToArray());
                // The refused items stay out, but b.PDF is added even though the call threw,
                // behind the a.pdf added first.
                Assert.Equal(new[] { "a.pdf", "b.PDF" }, viewModel.ItemList.Select(item => item.LibraryItem.Name));
                Assert.All(viewModel.ItemList, item => Assert.Equal(LibraryItemStatus.Ready, item.Status));
                // The first row's revision is the B stored in the Rev field.
                Assert.Equal("B", viewModel.ItemList[0].Revision);
            }
        }

        [Fact]
        public void MoveUpAndDownSwapTheSelectedItemWithinTheList()
        {
            using (TestLibrary library = CreateLibrary())
            {
                var viewModel = library.Resolve<PluginViewModel>();
                library.Resolve<ILibraryItemListAddService>().AddList(viewModel.ItemList,
                    new List<ILibraryItem> { library.Pdf("/a.pdf", 1), library.Pdf("/b.pdf", 1), library.Pdf("/c.pdf", 1) });

                // Only c.pdf, at index 2, is selected. Trace: up gives a, c, b; down gives a, b,
                // c; the second down leaves c last because it cannot move further.
                viewModel.SelectedItemList.Add(viewModel.ItemList[2]);
                viewModel.CommandMoveUp.Execute(viewModel);
                viewModel.CommandMoveDown.Execute(viewModel);
                viewModel.CommandMoveDown.Execute(viewModel);
                Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf" }, viewModel.ItemList.Select(item => item.LibraryItem.Name));

                // Now a.pdf at the top is selected: up changes nothing there, and down swaps it
                // with b.pdf, giving b, a, c.
                viewModel.SelectedItemList[0] = viewModel.ItemList[0];
                viewModel.CommandMoveUp.Execute(viewModel);
                viewModel.CommandMoveDown.Execute(viewModel);
                Assert.Equal(new[] { "b.pdf", "a.pdf", "c.pdf" }, viewModel.ItemList.Select(item => item.LibraryItem.Name));
            }
        }

        [Fact]
        public void TitlesComeFromThePluginAndFrameworkResources()
        {
            using (TestLibrary library = CreateLibrary())
            {
                var viewModel = library.Resolve<PluginViewModel>();
                var optionViewModel = library.Resolve<OptionViewModel>();

                viewModel.InitLocalizedTextCommand.Execute(viewModel);
                optionViewModel.InitOptionLocalizedTextCommand.Execute(optionViewModel);

                // The merge window's title and execute text are expected in Japanese from the
                // plug-in's resources, while the option window's English title, per the test name,
                // comes from the framework's.
                Assert.Equal("PDF一括結合", viewModel.WindowTitle);
                Assert.Equal("一括結合", viewModel.TxtExecute);
                Assert.Equal("Qualelio Batch Process - Options", optionViewModel.WindowTitle);
            }
        }

        [Fact]
        public void OptionsApplyStoresTheLocalDataPathThatLoadReadsBack()
        {
            using (TestLibrary library = CreateLibrary())
            {
                var optionViewModel = library.Resolve<OptionViewModel>();
                // Points the option at a Work folder under the library's home path.
                optionViewModel.LocalDataPath = Path.Combine(library.HomePath, "Work");

                optionViewModel.ApplyOptionCommand.Execute(optionViewModel);
                // A second resolve is loaded through InitOptionFormDataCommand before the path is
                // read back.
                var loaded = library.Resolve<OptionViewModel>();
                loaded.InitOptionFormDataCommand.Execute(loaded);

                Assert.Equal(Path.Combine(library.HomePath, "Work"), loaded.LocalDataPath);
                // The local storage root must lie under the saved data path.
                Assert.StartsWith(loaded.LocalDataPath, library.Resolve<ILocalStorageRootPathService>().Get());
            }
        }

        [Fact]
        public void CheckReadyToPublishRefusesMissingFolderEmptyListAndRowNotReady()
        {
            using (TestLibrary library = CreateLibrary())
            {
                var viewModel = library.Resolve<PluginViewModel>();
                var validation = library.Resolve<IValidationService>();
                // Runs the check, requires it to throw, and returns the reason it gave.
                BatchProcessManagerStartInvalidException.Reason Refusal() =>
                    Assert.Throws<BatchProcessManagerStartInvalidException>(() => validation.CheckReadyToPublish(viewModel)).ErrorReason;

                // With neither a destination folder nor items, the folder is what gets reported,
                // so it is checked first.
                Assert.Equal(BatchProcessManagerStartInvalidException.Reason.TargetFolderNotSet, Refusal());
                viewModel.CommandBrowsePath.UpdateDestPath(viewModel, library.Folder("/Out"));
                // With the folder set, the empty list is reported next.
                Assert.Equal(BatchProcessManagerStartInvalidException.Reason.NoLibraryItemInList, Refusal());
                library.Resolve<ILibraryItemListAddService>().AddList(viewModel.ItemList, new List<ILibraryItem> { library.Pdf("/a.pdf", 1) });
                // With a folder and one Ready PDF the check passes without throwing.
                validation.CheckReadyToPublish(viewModel);
                // A single row in an error status is enough to refuse the whole run.
                viewModel.ItemList[0].Status = LibraryItemStatus.AddErrorPdfCheckOut;
                Assert.Equal(BatchProcessManagerStartInvalidException.Reason.WrongStatus, Refusal());
            }
        }
    }
}
