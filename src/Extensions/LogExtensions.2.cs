/*
 * Logs the start and the successful finish of a method under its name, which CallerMemberName
 * fills in from the calling member.
 */
using System;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class LogExtensions
    {
        public static void MethodStarted(this ILog log, [CallerMemberName] string methodName = "")
        {
            // A blank name passed in explicitly raises ArgumentException, whose message is the
            // parameter name.
            if (string.IsNullOrWhiteSpace(methodName))
            {
                throw new ArgumentException(nameof(methodName));
            }
            log.Info(methodName);
        }

        public static void MethodFinished(this ILog log, [CallerMemberName] string methodName = "")
        {
            if (string.IsNullOrWhiteSpace(methodName))
            {
                throw new ArgumentException(nameof(methodName));
            }
            // The finish entry is the same name with " - OK" appended, e.g. "OpenSession - OK".
            log.Info(methodName + " - OK");
        }
    }
}
