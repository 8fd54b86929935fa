/*
 * Button text keys are joined at compile time from the root prefix, the button segment and a name,
 * so Add becomes app.plugin.batchStd.button.add.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App {
    internal static class Button {

        public const string Key = "button";

        public const string Add = Base.Key + "." + Key + ".add";
        public const string Delete = Base.Key + "." + Key + ".delete";
        public const string DeleteAll = Base.Key + "." + Key + ".deleteAll";
        public const string Execute = Base.Key + "." + Key + ".execute";
        public const string Setting = Base.Key + "." + Key + ".setting";

        /// <summary>
        /// Sheet keys add an extra sheet segment, giving app.plugin.batchStd.button.sheet.selectAll
        /// and .sheet.deselectAll.
        /// </summary>
        public const string SheetSelectAll = Base.Key + "." + Key + ".sheet.selectAll";
        public const string SheetDeselectAll = Base.Key + "." + Key + ".sheet.deselectAll";

        public const string Ok = Base.Key + "." + Key + ".ok";
        public const string Apply = Base.Key + "." + Key + ".apply";
        public const string Cancel = Base.Key + "." + Key + ".cancel";
    }
}
