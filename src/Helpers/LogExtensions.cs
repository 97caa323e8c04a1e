/*
 * Logs the start and successful end of a method, with the calling member's name supplied through
 * CallerMemberName.
 */
using System;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для <see cref="ILog"/>.
	/// </summary>
	internal static class LogExtensions
	{
		public static void MethodStarted(this ILog log, [CallerMemberName] string methodName = "")
		{
			// Only an explicitly passed blank name reaches this check. It throws ArgumentException
			// instead of logging an empty entry.
			if (string.IsNullOrWhiteSpace(methodName))
				throw new ArgumentException(nameof(methodName));
			log.Info(methodName);
		}

		public static void MethodFinished(this ILog log, [CallerMemberName] string methodName = "")
		{
			if (string.IsNullOrWhiteSpace(methodName))
				throw new ArgumentException(nameof(methodName));
			// A finished call is logged as the name followed by " - OK".
			log.Info(methodName + " - OK");
		}
	}
}
