/*
 * Narrows a long to an int and turns overflow into a DeviceException whose localized message names
 * the field, its value and the int range.
 */
using System;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Безопасное приведение типов.
	/// </summary>
	internal static class CastExtensions
	{
		public static int ToIntWithCheckBounds(this long value, string name)
		{
			try
			{
				// The checked cast throws on values outside int range instead of wrapping:
				// 3000000000 fails, while 2147483647 passes.
				return checked((int)value);
			}
			catch (OverflowException)
			{
				throw new DeviceException(string.Format(
					ValrilinResources.IntOverflow, name, value, int.MinValue, int.MaxValue
				));
			}
		}
	}
}
