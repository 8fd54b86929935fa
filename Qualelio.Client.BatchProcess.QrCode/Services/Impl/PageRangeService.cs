/*
 * Parses page range text into inclusive [first, last] pairs and tests page numbers against them.
 * The pairs from Parse are meant to be passed to IsPageInRange. Entries that cannot be parsed are
 * dropped without notice. An empty range list means that every page matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class PageRangeService : IPageRangeService
    {
        /// <summary>
        /// Semicolons and commas both separate entries, so "1-3;5" and "1-3,5" parse alike.
        /// </summary>
        private static Char[] PageRangeSeparator = new Char[] { ';', ',' };
        private static Char[] RangeSeparator = new Char[] { '-' };

        public IList<Int32[]> Parse(String listRangeStr)
        {
            if (string.IsNullOrEmpty(listRangeStr))
            {
                return new List<Int32[]>(0);
            }

            // For example, "1-3;5, 7-x" gives [1,3] and [5,5], and "7-x" is dropped. If every
            // entry is dropped, the list is empty and IsPageInRange then accepts every page.
            String[] listRanges = listRangeStr.Split(PageRangeSeparator, StringSplitOptions.RemoveEmptyEntries);
            var result = new List<Int32[]>();
            foreach (string rangeStr in listRanges)
            {
                Int32[] range = ParseRange(rangeStr);
                if (range != null)
                {
                    result.Add(range);
                }
            }

            return result;
        }

        private Int32[] ParseRange(String rangeStr)
        {
            // RemoveEmptyEntries makes "-5" and "5-" parse as the single page [5,5]. An entry with
            // three parts, such as "1-2-3", returns null.
            string[] listRangeMinMax = rangeStr.Split(RangeSeparator, StringSplitOptions.RemoveEmptyEntries);
            Int32 firstPage, lastPage;
            if (listRangeMinMax.Length == 1)
            {
                String valStr = listRangeMinMax[0];
                if (!String.IsNullOrWhiteSpace(valStr) && Int32.TryParse(valStr.Trim(), out firstPage))
                {
                    return new Int32[] { firstPage, firstPage };
                }
            }
            if (listRangeMinMax.Length == 2)
            {
                String valMin = listRangeMinMax[0];
                String valMax = listRangeMinMax[1];
                if (!String.IsNullOrWhiteSpace(valMin)
                    && !String.IsNullOrWhiteSpace(valMax)
                    && Int32.TryParse(valMin.Trim(), out firstPage)
                     && Int32.TryParse(valMax.Trim(), out lastPage))
                {
                    // The bounds are not reordered, so "5-2" gives [5,2], and no page number can
                    // fall inside it.
                    return new Int32[] { firstPage, lastPage };
                }
            }

            return null;
        }

        public Boolean IsPageInRange(IList<Int32[]> listRange, Int32 pageNumber)
        {
            //means no list range
            if (listRange == null || listRange.Count == 0)
            {
                return true;
            }
            // Both bounds are inclusive, so page 3 matches [1,3].
            return listRange.Any(r => (pageNumber >= r[0]) && (pageNumber <= r[1]));

        }
    }
}
