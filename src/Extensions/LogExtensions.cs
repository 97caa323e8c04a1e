/*
 * Writes paired entry and success lines to the plugin log. The method name comes from the caller
 * through CallerMemberName, so callers normally pass nothing.
 */
using JetBrains.Annotations;

using System;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Расширения для ведения журнала.
    /// </summary>
    internal static class LogExtensions
    {
        /// <summary>
        /// Внести в журнал о том, что метод начал выполняться.
        /// </summary>
        /// <param name="log">Журнал.</param>
        /// <param name="methodName">Имя метода, автоматически подставляется компилятором</param>
        public static void MethodStarted(this ILog log, [CallerMemberName] [NotNull] string methodName = "")
        {
            // The attribute fills in the caller's name only when the argument is omitted. An
            // explicitly passed empty or whitespace name is rejected with an ArgumentException.
            if (string.IsNullOrWhiteSpace(methodName))
            {
                throw new ArgumentException(nameof(methodName));
            }

            log.Info(methodName);
        }

        /// <summary>
        /// Внести в журнал о том, что метод закончил выполняться.
        /// </summary>
        /// <param name="log">Журнал.</param>
        /// <param name="methodName">Имя метода, автоматически подставляется компилятором</param>
        public static void MethodFinished(this ILog log, [CallerMemberName] [NotNull] string methodName = "")
        {
            if (string.IsNullOrWhiteSpace(methodName))
            {
                throw new ArgumentException(nameof(methodName));
            }

            // A call that fails before reaching MethodFinished leaves only the bare name in the
            // log, without the " - OK" suffix.
            log.Info(methodName + " - OK");
        }
    }
}
