/*
 * Checks the QR code plug-in of the batch process against TestLibrary instances built from its
 * assembly and one shared configuration. The end-to-end tests call the validation, get-item,
 * set-QR-code and add services in sequence. They then open the stamped PDFs with iTextSharp and
 * decode the embedded images with ZXing to see which pages got a code and what text it holds. The
 * remaining tests cover pieces on their own: page ranges, the QR text query, status rules, the
 * ready check, adding items and loading items from a command argument file. Cfg gives every test
 * the same base settings, which a test overrides with key and value pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using iTextSharp.text.pdf;
using Qualelio.Client.BatchProcess.QrCode;
using Qualelio.Client.BatchProcess.QrCode.Commands;
using Qualelio.Client.BatchProcess.QrCode.Services;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.UI.Entity;
using Xunit;

namespace Qualelio.Client.BatchProcess.Tests.QrCode
{
    public class QrCodeTests
    {
        /// <summary>
        /// Field name under which each row's page range is handed to the services through the
        /// item's FieldValueList.
        /// </summary>
        private const string PageRangeKey = "Qualelio.Client.BatchProcess.QrCode.Page.Range";
        /// <summary>
        /// The test library's site URL as the Url parameter is expected to carry it:
        /// percent-encoded with lower-case hex digits.
        /// </summary>
        private const string SiteUrlEncoded = "http%3a%2f%2flocalhost%2fqualelio";

        /// <summary>
        /// keyValueList alternates key and value: Cfg("A", "1") sets A to 1, and a key already in
        /// the base map is overwritten; an odd count throws on the missing value. Status.Print
        /// lists old and new statuses in pairs, and the tests expect Approved to become Approved
        /// printed.
        /// </summary>
        private static Dictionary<string, string> Cfg(params string[] keyValueList)
        {
            var cfg = new Dictionary<string, string>
            {
                { "Workflow.QRCode.Position", "120;20" },
                { "Workflow.QRCode.Size", "100;100" },
                { "Workflow.QRCode.PageUrl", "https://host/qr.aspx" },
                { "Workflow.Item.Field.Revision", "Revision" },
                { "Workflow.Item.Field.Status", "Status" },
                { "Workflow.Item.Field.CheckboxQR", "QrPrinted" },
                { "Workflow.Item.Field.QRLink", "QrLink" },
                { "Workflow.Item.Status.Approved", "Approved" },
                { "Workflow.Item.Status.Print", "Printed" },
                { "Workflow.QRCode.Status.Print", "Draft;Draft printed;Approved;Approved printed" }
            };
            // Steps by 2 so that i is a key and i + 1 its value.
            for (int i = 0; i < keyValueList.Length; i += 2)
            {
                cfg[keyValueList[i]] = keyValueList[i + 1];
            }
            return cfg;
        }

        private static TestLibrary CreateLibrary(params string[] keyValueList)
        {
            return new TestLibrary(typeof(PluginViewModel).Assembly, Cfg(keyValueList));
        }

        /// <summary>
        /// Creates the PDF, then writes only the fields given, so null leaves Revision or Status
        /// absent rather than empty. The item is fetched again because the object from library.Pdf
        /// predates the update.
        /// </summary>
        private static ILibraryFile Pdf(TestLibrary library, string path, int pageCount, string revision, string status)
        {
            library.Pdf(path, pageCount);
            library.Store.Update(path, data =>
            {
                if (revision != null)
                {
                    data.Fields["Revision"] = revision;
                }
                if (status != null)
                {
                    data.Fields["Status"] = status;
                }
            });
            return (ILibraryFile)library.Store.Get(path);
        }

        /// <summary>
        /// Returns the text decoded from the first image XObject on the page, or null when the page
        /// has no XObjects, no image or nothing decodable; only that first image is tried, even
        /// when decoding it fails.
        /// </summary>
        private static string ReadQrCode(PdfReader reader, int pageNumber)
        {
            PdfDictionary xObjectList = reader.GetPageN(pageNumber).GetAsDict(PdfName.Resources)?.GetAsDict(PdfName.Xobject);
            if (xObjectList == null)
            {
                return null;
            }
            foreach (PdfName name in xObjectList.Keys)
            {
                var stream = PdfReader.GetPdfObject(xObjectList.Get(name)) as PrStream;
                if (stream != null && PdfName.Image.Equals(stream.GetAsName(PdfName.Subtype)))
                {
                    // These raw bytes are the still-encoded stream, so Bitmap can load them only
                    // when they form a whole image file, such as a JPEG.
                    using (var imageStream = new MemoryStream(PdfReader.GetStreamBytesRaw(stream)))
                    using (var bitmap = new Bitmap(imageStream))
                    {
                        return new ZXing.BarcodeReader().Decode(bitmap)?.Text;
                    }
                }
            }
            return null;
        }

        [Fact]
        public void Execute_StampsQrCodeOnRangePagesAndPublishesFields()
        {
            using (var library = CreateLibrary())
            {
                ILibraryFile file = Pdf(library, "/Docs/plan.pdf", 3, "B", "Approved");
                var viewModel = new PluginViewModel();
                library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList, new List<ILibraryItem> { file });
                // Pages 1 and 3 are chosen, so page 2 must stay without a code.
                viewModel.ItemList[0].QrCodePageRange = "1;3";

                // ExecuteCommand: check, pass the page range on, then ProcessService's steps.
                library.Resolve<IValidationService>().CheckReadyToPublish(viewModel);
                var itemList = viewModel.ItemList.Select(row =>
                {
                    // The services get only the items, so the row's range has to travel in the
                    // item's fields.
                    row.LibraryItem.FieldValueList[PageRangeKey] = row.QrCodePageRange;
                    return row.LibraryItem;
                }).ToList();
                library.Resolve<ILocalStorageRootPathService>().InitLocalStorageRootSubFolderPath();
                library.Resolve<IGetItemListService>().Process(itemList, CancellationToken.None);
                library.Resolve<ISetQrCodeService>().Process(itemList, CancellationToken.None);
                library.Resolve<IAddListItemService>().Process(itemList, CancellationToken.None);

                // The parameters come in fixed order: Rev from the revision, Url for the site, Id
                // from the item, then mobile=0.
                string expected = "https://host/qr.aspx?Rev=B&Url=" + SiteUrlEncoded + "&Id=" + file.UniqueId + "&mobile=0";
                // The stamped file is read from the store's local copy, so the add step must have
                // saved it back at the same server path.
                var reader = new PdfReader(library.Store.ToLocalPath("/Docs/plan.pdf"));
                try
                {
                    // Pages 1 to 3 must decode to the text, nothing, and the text again.
                    Assert.Equal(new[] { expected, null, expected }, Enumerable.Range(1, 3).Select(page => ReadQrCode(reader, page)).ToArray());
                }
                finally
                {
                    reader.Close();
                }
                var published = (ILibraryFile)library.Store.Get("/Docs/plan.pdf");
                // The published item carries the link in QrLink and True in QrPrinted, its status
                // has moved from Approved to Approved printed through the Status.Print pairs, and
                // it is no longer checked out.
                Assert.Equal(expected, published.FieldValueList["QrLink"]);
                Assert.Equal("True", published.FieldValueList["QrPrinted"]);
                Assert.Equal("Approved printed", published.FieldValueList["Status"]);
                Assert.False(published.IsCheckedOut);
            }
        }

        [Fact]
        public void Execute_WritesNoNamelessFieldAndKeepsAnotherUsersCheckOut()
        {
            // Both the QR checkbox field and the link field get empty names, so neither may be
            // written.
            using (var library = CreateLibrary("Workflow.Item.Field.CheckboxQR", "", "Workflow.Item.Field.QRLink", ""))
            {
                var itemList = new List<ILibraryItem> { Pdf(library, "/Docs/a.pdf", 1, "B", "Approved"), Pdf(library, "/Docs/b.pdf", 1, "B", "Approved") };
                // b.pdf is checked out by another user before the run, and its version is noted to
                // show afterwards that nothing new was saved for it.
                library.Store.Update("/Docs/b.pdf", data => data.CheckedOutBy = "other");
                int version = library.Store.GetData(itemList[1]).Version;

                library.Resolve<ILocalStorageRootPathService>().InitLocalStorageRootSubFolderPath();
                library.Resolve<IGetItemListService>().Process(itemList, CancellationToken.None);
                library.Resolve<ISetQrCodeService>().Process(itemList, CancellationToken.None);
                library.Resolve<IAddListItemService>().Process(itemList, CancellationToken.None);

                // a.pdf holds only Revision and Status, so no field with an empty name appeared,
                // yet its status still changed.
                Assert.Equal(new[] { "Revision", "Status" }, library.Store.GetData(itemList[0]).Fields.Keys.OrderBy(name => name));
                Assert.Equal("Approved printed", library.Store.GetData(itemList[0]).Fields["Status"]);
                // b.pdf stays checked out by that user at the same version.
                Assert.Equal("other", library.Store.GetData(itemList[1]).CheckedOutBy);
                Assert.Equal(version, library.Store.GetData(itemList[1]).Version);
            }
        }

        [Fact]
        public void InitData_ListsArgumentFileItemsAndDeletesFile()
        {
            using (var library = CreateLibrary())
            {
                ILibraryFile first = Pdf(library, "/Docs/a.pdf", 1, "A", "Approved");
                ILibraryFile second = Pdf(library, "/Docs/b.pdf", 1, "A", "Approved");
                // The loader action writes both items into a command argument file and returns its
                // path, which the view model then gets as its command-line argument.
                string argFilePath = library.Resolve<IBatchProcessLoaderAction>()
                    .CreateCommandArgFile(new BatchProcessCommandArgs { LibraryItemList = new List<ILibraryItem> { first, second } });
                var viewModel = new PluginViewModel { CommandLineArg = argFilePath };

                // Execute(object[]) itself cannot run under Mono (its auto-execute branch reaches ExecuteCommand, which takes a Window):
                // its body without that branch is ExecuteInternal.
                typeof(InitDataCommand).GetMethod("ExecuteInternal", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(library.Resolve<InitDataCommand>(), new object[] { viewModel });

                // Rows follow the file's order, the revision field is enabled, auto-execute stays
                // off, and the argument file is gone once read.
                Assert.Equal(new[] { "/Docs/a.pdf", "/Docs/b.pdf" }, viewModel.ItemList.Select(row => row.LibraryItem.ServerRelativePath).ToArray());
                Assert.True(viewModel.IsRevisionFieldEnabled);
                Assert.False(viewModel.IsAutoExecute);
                Assert.False(File.Exists(argFilePath));
            }
        }

        [Fact]
        public void MainWindowTitle_NamesTheServer()
        {
            using (var library = CreateLibrary())
            {
                // PluginAction.Execute with an empty argument returns the main view model for the
                // test's container.
                var viewModel = (PluginViewModel)new PluginAction().Execute(library.Container, "");
                viewModel.InitLocalizedTextCommand.Execute(viewModel);

                // Only the end of the title after " - " is checked, the part the test name ties to
                // the server.
                Assert.EndsWith(" - Qualelio への登録", viewModel.WindowTitle);
            }
        }

        /// <summary>
        /// Each range is tried on pages 1 to 5. ';' lists single pages, '-' spans pages with spaces
        /// ignored, a null or unreadable range selects every page, and a reversed span such as 5-3
        /// selects none.
        /// </summary>
        [Theory]
        [InlineData("1;3", "1,3")]
        [InlineData(" 2 - 4 ", "2,3,4")]
        [InlineData(null, "1,2,3,4,5")]
        [InlineData("x;y", "1,2,3,4,5")]
        [InlineData("5-3", "")]
        public void PageRange_SelectsPages(string range, string expectedPageList)
        {
            using (var library = CreateLibrary())
            {
                var service = library.Resolve<IPageRangeService>();
                // Parse turns the text into a list of page arrays once, and IsPageInRange then
                // answers for each page.
                IList<int[]> rangeList = service.Parse(range);

                Assert.Equal(expectedPageList, String.Join(",", Enumerable.Range(1, 5).Where(page => service.IsPageInRange(rangeList, page))));
            }
        }

        /// <summary>
        /// {0} stands for the item's UniqueId. The order stays Rev, Url, Id, mobile whatever order
        /// the setting lists, as "mobile;Id" shows. A blank revision drops Rev even when it is
        /// listed, and an empty setting leaves only "?".
        /// </summary>
        [Theory]
        [InlineData(null, "B", "?Rev=B&Url=" + SiteUrlEncoded + "&Id={0}&mobile=0")]
        [InlineData("mobile;Id", "B", "?Id={0}&mobile=0")]
        [InlineData("Url;Rev", " ", "?Url=" + SiteUrlEncoded)]
        [InlineData("", "B", "?")]
        public void QrCodeText_HoldsConfiguredParametersInFixedOrder(string parameters, string revision, string expectedQuery)
        {
            // null means the Parameters key is not set at all, which must give all four
            // parameters, unlike the empty string, which gives none.
            using (var library = parameters == null ? CreateLibrary() : CreateLibrary("Workflow.QRCode.Parameters", parameters))
            {
                ILibraryFile file = Pdf(library, "/Docs/plan.pdf", 1, revision, "Approved");

                string text = library.Resolve<IQrCodeTextService>().CreateQrCodeText(file);

                // Queries without {0} pass through Format unchanged.
                Assert.Equal("https://host/qr.aspx" + String.Format(expectedQuery, file.UniqueId), text);
            }
        }

        /// <summary>
        /// With the check on, the status must be in the list, matched regardless of case
        /// ("released" against Released), and a missing status fails. With an empty list Approved
        /// is accepted, and with the check off even Draft, which is not listed, passes.
        /// </summary>
        [Theory]
        [InlineData("true", "Approved;Released", "released", true)]
        [InlineData("true", "Approved;Released", "Draft", false)]
        [InlineData("true", "Approved;Released", null, false)]
        [InlineData("true", "", "Approved", true)]
        [InlineData("false", "Approved", "Draft", true)]
        public void StatusRules_AcceptValidListOrDisabledCheck(string enabled, string validList, string status, bool expected)
        {
            using (var library = CreateLibrary("Workflow.QRCode.Status.Enabled", enabled, "Workflow.QRCode.Status.Valid.List", validList))
            {
                ILibraryFile file = Pdf(library, "/Docs/plan.pdf", 1, "A", status);

                Assert.Equal(expected, library.Resolve<IValidationService>().IsValidStatus(file));
            }
        }

        [Fact]
        public void ReadyCheck_RefusesEmptyListAndRowsNotReady()
        {
            using (var library = CreateLibrary())
            {
                var validationService = library.Resolve<IValidationService>();
                // A fresh view model with no items: no destination folder is set, yet the empty
                // list is what gets reported.
                var viewModel = new PluginViewModel();
                Assert.Equal(BatchProcessManagerStartInvalidException.Reason.NoLibraryItemInList,
                    Assert.Throws<BatchProcessManagerStartInvalidException>(() => validationService.CheckReadyToPublish(viewModel)).ErrorReason);

                // b.pdf has no revision, and the check must refuse the list with WrongStatus.
                library.Resolve<ILibraryItemListAddService>().AddItemList(viewModel.ItemList,
                    new List<ILibraryItem> { Pdf(library, "/Docs/a.pdf", 1, "A", "Approved"), Pdf(library, "/Docs/b.pdf", 1, null, "Approved") });

                Assert.Equal(BatchProcessManagerStartInvalidException.Reason.WrongStatus,
                    Assert.Throws<BatchProcessManagerStartInvalidException>(() => validationService.CheckReadyToPublish(viewModel)).ErrorReason);
            }
        }

        [Fact]
        public void AddItems_RefusesNonPdfAndDuplicatesKeepsOthers()
        {
            using (var library = CreateLibrary())
            {
                ILibraryFile pdf = Pdf(library, "/Docs/a.pdf", 1, "A", "Approved");
                ILibraryFile text = library.File("/Docs/notes.txt");
                var viewModel = new PluginViewModel();

                // The third item is a.pdf fetched again as a separate object, so a duplicate is
                // also caught within a single call.
                var exception = Assert.Throws<InvalidAddListFromQualelioException>(() => library.Resolve<ILibraryItemListAddService>()
                    .AddItemList(viewModel.ItemList, new List<ILibraryItem> { pdf, text, library.Store.Get("/Docs/a.pdf") }));

                // The call throws, yet a.pdf is still added, once.
                Assert.Equal(new[] { "/Docs/a.pdf" }, viewModel.ItemList.Select(row => row.LibraryItem.ServerRelativePath).ToArray());
                // Each refusal pairs the item with its reason, in input order.
                Assert.Equal(new[] { "/Docs/notes.txt: UnsupportedExtension", "/Docs/a.pdf: DuplicateInTarget" },
                    exception.InvalidItemList.Select(item => item.Item1.ServerRelativePath + ": " + item.Item2).ToArray());
            }
        }
    }
}
