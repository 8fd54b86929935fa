/*
 * Publish option keys grow segment by segment from app.plugin.batchStd.publishoption, with nested
 * classes holding the copy and PDF option keys.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App {
    internal static class PublishOption {

        public const string Key = Base.Key + ".publishoption";
        public const string WindowTitle = Key + ".window.title";

        public const string Format = Key + ".format";
        /// <summary>
        /// Extends Format, giving app.plugin.batchStd.publishoption.format.editable.
        /// </summary>
        public const string EditableFormat = Format + ".editable";

        public const string AdvancedOptions = Key + ".options.advanced";

        public const string RenameMge = Key + ".mge.rename";

        public const string TargetQualelio = Key + ".target.qualelio";
        public const string TargetDisk = Key + ".target.disk";
        public const string Sign = Key + ".sign";

        internal static class Copy {
            /// <summary>
            /// PublishOption.Key is qualified because an unqualified Key here would mean this
            /// constant itself; Sign below becomes app.plugin.batchStd.publishoption.copy.sign,
            /// separate from the outer Sign.
            /// </summary>
            public const string Key = PublishOption.Key + ".copy";
            public const string Create = Key + ".create";
            public const string Sign = Key + ".sign";
        }

        internal static class Pdf {
            public const string Key = PublishOption.Key + ".pdf";
            /// <summary>
            /// PdfFormat uses the publish segment, resolving to
            /// app.plugin.batchStd.publishoption.pdf.publish.
            /// </summary>
            public const string PdfFormat = Key + ".publish";
            public const string ConvertToPdf = Key + ".convert";
            public const string MergePdf = Key + ".merge";
            public const string SeparatePdf = Key + ".separate";
        }
    }
}
