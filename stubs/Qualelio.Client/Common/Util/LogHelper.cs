// Stand-in for the Qualelio client framework's application log: writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Qualelio.Client.Common.Util
{
    public static class LogHelper
    {
        public static void Info(string message)
        {
            Trace.WriteLine(String.Format("{0:s} INFO {1}", DateTime.Now, message));
        }

        public static void Error(Exception exception)
        {
            Trace.WriteLine(String.Format("{0:s} ERROR {1}", DateTime.Now, exception));
        }
    }
}
