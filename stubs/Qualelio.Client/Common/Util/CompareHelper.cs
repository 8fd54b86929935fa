// Stand-in for the Qualelio client framework's comparison helper (paths, names, ids).
using System;

namespace Qualelio.Client.Common.Util
{
    public static class CompareHelper
    {
        public static bool Equals(string first, string second)
        {
            return String.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        public static bool Equals(Guid first, Guid second)
        {
            return first == second;
        }
    }
}
