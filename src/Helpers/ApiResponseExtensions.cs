/*
 * Turns a device response into an exception when it carries an error, leaving the detection itself
 * to ApiErrors.
 */
using System.Collections.Generic;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для <see cref="ApiResponse{TData}"/>.
	/// </summary>
	internal static class ApiResponseExtensions
	{
		/// <summary>
		/// The caller's critical codes are checked first, and only then the general failure test.
		/// Whichever matches first is thrown.
		/// </summary>
		public static void ThrowIfUnsuccessful<T>(this ApiResponse<T> response, IEnumerable<string> criticalErrors)
		{
			if (ApiErrors.TryGetAnyOfSpecifiedErrors(response, criticalErrors, out var error)
				|| ApiErrors.TryGetErrorIfUnsuccessful(response, out error))
			{
				throw error;
			}
		}

		/// <summary>
		/// Only the listed critical codes throw. Any other code, even a failing one, returns
		/// normally for the caller to inspect.
		/// </summary>
		public static void ThrowIfErrors<T>(this ApiResponse<T> response, IEnumerable<string> criticalErrors)
		{
			if (ApiErrors.TryGetAnyOfSpecifiedErrors(response, criticalErrors, out var error))
			{
				throw error;
			}
		}
	}
}
