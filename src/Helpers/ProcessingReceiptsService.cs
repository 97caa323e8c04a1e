using System;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Devices;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Converters;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	internal static class ProcessingReceiptsService
	{
		/// <summary>
		/// Prints a receipt at most once per operation: the state is saved as Sended before the
		/// request goes out, and a later retry first looks the document up by ExternalId.
		/// </summary>
		public static OperationData DoCheque(
			ApiClient apiClient,
			ValrilinSettings settings,
			IOperationDataContext context,
			ChequeTask chequeTask)
		{
			var operationData = LoadOperationData(context);
			switch (operationData.Status)
			{
				// Already fiscalised, so the stored numbers are returned without contacting the
				// register.
				case OperationStatus.Success:
					return operationData;

				case OperationStatus.Failed:
					if (TryFillExisting(operationData, apiClient, context)) return operationData;
					operationData.Status = OperationStatus.New;
					break;

				// The outcome of the earlier send is unknown, so the register is checked before
				// sending again, to avoid a duplicate.
				case OperationStatus.Sended:
					if (TryFillExisting(operationData, apiClient, context)) return operationData;
					break;
			}

			try
			{
				// Saved before sending, so a crash during the request leaves a state that forces
				// the lookup on the next attempt.
				operationData.Status = OperationStatus.Sended;
				SaveOperationData(context, operationData);

				var request = ReceiptRequestConverter.ToReceiptRequest(chequeTask, settings, operationData.ExternalId);
				var response = apiClient.FormReceipt(request);
				response.ThrowIfUnsuccessful();
				operationData.UpdateWith(response.Data);
				operationData.Status = OperationStatus.Success;
				SaveOperationData(context, operationData);
				
				return operationData;
			}
			catch
			{
				operationData.Status = OperationStatus.Failed;
				SaveOperationData(context, operationData);
				throw;
			}
		}

		private static bool TryFillExisting(OperationData operationData, ApiClient apiClient, IOperationDataContext context)
		{
			// Lookup only, with slip printing turned off.
			var request = PrintByIdRequest.CreateFrom(operationData.ExternalId);
			var response = apiClient.PrintByExternalId(request);
			if (response.IsDocumentNotFound())
			{
				operationData.Status = OperationStatus.New;
				return false;
			}

			response.ThrowIfErrors();
			operationData.UpdateWith(response.Data);
			operationData.Status = OperationStatus.Success;
			SaveOperationData(context, operationData);
			return true;
		}

		/// <summary>
		/// A fresh operation gets a new GUID ExternalId, which then stays the same across every
		/// retry.
		/// </summary>
		private static OperationData LoadOperationData(IOperationDataContext context)
		{
			var json = context.GetCustomData();
			if (!string.IsNullOrEmpty(json))
			{
				return JsonConvert.DeserializeObject<OperationData>(json);
			}

			return new OperationData
			{
				ExternalId = Guid.NewGuid().ToString(),
				Status = OperationStatus.New,
			};
		}

		private static void SaveOperationData(IOperationDataContext context, OperationData data)
		{
			var json = JsonConvert.SerializeObject(data);
			context.SetCustomData(json);
		}
	}
}
