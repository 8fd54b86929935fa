// Stand-in for the Qualelio client framework's argument guard helper.
using System;

namespace Qualelio.Client.Common.Util
{
    public static class CheckHelper
    {
        public static void CheckNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
