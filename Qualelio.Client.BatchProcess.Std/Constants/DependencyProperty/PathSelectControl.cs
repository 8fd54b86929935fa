/*
 * Names of properties on a path selection control, kept as constants so code can refer to them by
 * string.
 */
namespace Qualelio.Client.BatchProcess.Std.Constants.DependencyProperty
{
    internal static class PathSelectControl
    {
        public const string QualelioPathCommand = "QualelioPathCommand";
        public const string LocalDiskPathCommand = "LocalDiskPathCommand";
        public const string Path = "Path";
    }
}
