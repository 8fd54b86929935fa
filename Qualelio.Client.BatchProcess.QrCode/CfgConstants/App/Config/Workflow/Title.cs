/*
 * Pairs a path-depth configuration key with its fallback value of four.
 */
namespace Qualelio.Client.BatchProcess.QrCode.CfgConstants.App.Config.Workflow {
    public static class Title {
        public const string MaxLevel = "Workflow.Work.Title.Calc.PathMaxLevel";

        public const int MaxLevelDefault = 4;
    }
}
