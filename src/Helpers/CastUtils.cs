/*
 * Narrows a long reported by the register to an int, turning an out-of-range value into a device
 * error the caller can show.
 */
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using System;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
    /// <summary>
    /// Хелпер работы с преобразованиями данных.
    /// </summary>
    internal static class CastUtils
    {
        /// <summary>
        /// Производит приведение long к Int32.
        /// </summary>
        public static int ToIntWithBoundaryChecking(this long value, string name)
        {
            try
            {
                // The checked cast throws OverflowException outside Int32 bounds. For example,
                // 3000000000 lands in the catch and becomes a DeviceException that names the field
                // and both limits.
                return checked((int)value);
            }
            catch (OverflowException)
            {
                throw new DeviceException(
                    string.Format(ValrilinResources.IntOverflow, name, value, int.MinValue, int.MaxValue));
            }
        }
    }
}
