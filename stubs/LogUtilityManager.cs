// Stand-in for CSSI.Common.Logging, an outside logging library that no registry serves:
// only the two calls this library makes, each writing to standard error.
using System;

namespace CSSI.Common.Logging
{
    public static class LogUtilityManager
    {
        public static void Error(string message)
        {
            Console.Error.WriteLine(message);
        }

        public static void Error(string message, Exception exception)
        {
            Console.Error.WriteLine(message);
            Console.Error.WriteLine(exception);
        }
    }
}
