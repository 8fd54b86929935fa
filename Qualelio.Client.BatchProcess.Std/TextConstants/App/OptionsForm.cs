/*
 * Option label keys start from app.label.options rather than the plugin root prefix.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App {
    internal static class OptionsForm {

        /// <summary>
        /// Inside this class the name Base refers to this constant, not the App Base class.
        /// </summary>
        public const string Base = "app.label.options";

        public const string AutocadPath = Base + ".autocad.path";
        /// <summary>
        /// Info and Group extend their path key, giving app.label.options.autocad.path.info.
        /// </summary>
        public const string AutocadPathInfo = AutocadPath + ".info";
        public const string AutocadPathGroup = AutocadPath + ".group";

        public const string LspPath = Base + ".lsp.path";
        public const string LspPathInfo = LspPath + ".info";
        public const string LspPathGroup = LspPath + ".group";
    }
}
