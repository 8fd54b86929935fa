// Stand-in for the Qualelio batch-process framework's exceptions (shown by IExceptionHandlerAggregatorService).
using System;
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Services
{
    public class InvalidAddFromQualelioException : Exception
    {
        public enum Reason
        {
            UnsupportedExtension,
            DuplicateInTarget,
            CheckParent,
            HierarchyRootParentCheck
        }

        public InvalidAddFromQualelioException(Reason reason)
            : base(reason.ToString())
        {
            ErrorReason = reason;
        }

        public Reason ErrorReason { get; }
    }

    public class InvalidAddListFromQualelioException : Exception
    {
        public InvalidAddListFromQualelioException(IList<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> invalidItemList)
            : base(String.Join(Environment.NewLine, CreateLineList(invalidItemList)))
        {
            InvalidItemList = invalidItemList;
        }

        public IList<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> InvalidItemList { get; }

        private static IEnumerable<string> CreateLineList(IEnumerable<Tuple<ILibraryItem, InvalidAddFromQualelioException.Reason>> invalidItemList)
        {
            foreach (var invalidItem in invalidItemList)
            {
                yield return invalidItem.Item1?.ServerRelativePath + ": " + invalidItem.Item2;
            }
        }
    }

    public class BatchProcessManagerStartInvalidException : Exception
    {
        public enum Reason
        {
            TargetFolderNotSet,
            NoPermissionInTargetFolder,
            NoLibraryItemInList,
            WrongStatus,
            CheckoutItem,
            CanNotSelectAnySheetToPublish
        }

        public BatchProcessManagerStartInvalidException(Reason reason)
            : base(reason.ToString())
        {
            ErrorReason = reason;
        }

        public Reason ErrorReason { get; }
    }
}
