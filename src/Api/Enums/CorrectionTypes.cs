/*
 * Maps the front-end's correction reason to the code the device expects on a correction receipt:
 * an independent correction becomes SELF and a prescribed one becomes INSTRUCTION.
 */
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Enums
{
	/// <summary>
	/// Тип коррекции: самостоятельно или по предписанию.
	/// </summary>
	internal static class CorrectionTypes
	{
		public const string Self = "SELF";

		public const string Instruction = "INSTRUCTION";

		public static string MapFrom(CorrectionReason reason)
		{
			switch (reason)
			{
				case CorrectionReason.Independent:
					return Self;
				case CorrectionReason.ByPrescription:
					return Instruction;
				// Any other value, including an integer cast to the enum, is refused with a
				// DeviceException that names the value, so no receipt goes out with a guessed
				// code.
				default:
					throw new DeviceException(string.Format(ValrilinResources.UnknownCorrectionType, reason));
			}
		}
	}
}
