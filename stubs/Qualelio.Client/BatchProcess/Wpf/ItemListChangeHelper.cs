// Stand-in for the Qualelio batch-process framework's item-list helper.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualelio.Client.BatchProcess.Wpf.Utils
{
    public static class ItemListChangeHelper
    {
        public static bool Add<T>(IList<T> targetList, T item, Func<T, T, bool> isSame)
        {
            if (targetList.Any(target => isSame(target, item)))
            {
                return false;
            }
            targetList.Add(item);
            return true;
        }

        public static void Delete<T>(IList<T> targetList, IList<T> selectedList)
        {
            foreach (T item in selectedList.ToList())
            {
                targetList.Remove(item);
            }
        }
    }
}
