/*
 * Grid column keys join the root prefix to a fixed grid.column path; NewName nests one level
 * deeper as app.plugin.batchStd.grid.column.new.name.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App.Grid {
    internal static class Column {
        public const string Name = Base.Key + ".grid.column.name";
        public const string NewName = Base.Key + ".grid.column.new.name";
        public const string Info = Base.Key + ".grid.column.info";
        public const string Status = Base.Key + ".grid.column.status";
    }
}
