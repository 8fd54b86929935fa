/*
 * Parses a page-range string into integer arrays and tests whether a page falls in them.
 */
using System.Collections.Generic;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface IPageRangeService {
        IList<int[]> Parse(string listRangeStr);

        bool IsPageInRange(IList<int[]> listRange, int pageNumber);
    }
}
