/*
 * Forms a cheque on the fiscal device while guarding against forming it twice when the host
 * retries. State lives in an OperationData record stored as JSON in the operation context. It is
 * loaded first, marked Sended and saved before the device call, then saved again as Success or
 * Failed. On a retry after a send or a failure, the device is first asked for a document with the
 * same external ID. If one is found its numbers are reused; otherwise the cheque is formed anew
 * under that same ID.
 */
using System;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Devices;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Enums;
using Resto.Front.Api.TJValrilinPlugin.Extensions;
using Resto.Front.Api.TJValrilinPlugin.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Services
{
	internal sealed class ReceiptsProcessingService
	{
		public OperationData DoCheque(
			IApiClient apiClient,
			ValrilinSettings settings,
			IOperationDataContext context,
			ChequeTask chequeTask,
			ILog log,
			IOperationService operationService)
		{
			// A first attempt gets a fresh GUID as external ID, while a retry reuses the stored
			// one.
			var operationData = LoadOperationData(context);
			log.Info($"Cheque operation {operationData.ExternalId} is {operationData.Status}");
			switch (operationData.Status)
			{
				// An already completed operation returns its saved numbers without contacting the
				// device.
				case OperationStatus.Success:
					return operationData;

				// After a failure the device may still hold the document, so it is looked up
				// first. On a miss, the cheque is formed again.
				case OperationStatus.Failed:
					if (TryFillExisting(operationData, apiClient, context, log)) return operationData;
					operationData.Status = OperationStatus.New;
					break;

				// Sended means an earlier request may have reached the device without its result
				// being saved.
				case OperationStatus.Sended:
					if (TryFillExisting(operationData, apiClient, context, log)) return operationData;
					break;
			}

			try
			{
				// Saving Sended before the call means an attempt interrupted mid-request leaves a
				// record that triggers a lookup next time.
				operationData.Status = OperationStatus.Sended;
				SaveOperationData(context, operationData);

				var request = ReceiptRequestModel.CreateFrom(chequeTask, settings, operationData.ExternalId, operationService);
				var response = apiClient.FormReceipt(request);
				response.ThrowIfUnsuccessful();
				operationData.UpdateWith(response.Data);
				operationData.Status = OperationStatus.Success;
				SaveOperationData(context, operationData);
				log.Info($"Cheque operation {operationData.ExternalId} formed as document {operationData.DocumentNumber}");
				
				return operationData;
			}
			catch (Exception exception)
			{
				// Any exception, including a critical code from ThrowIfUnsuccessful, marks the
				// operation Failed, saves it and is rethrown to the host.
				operationData.Status = OperationStatus.Failed;
				SaveOperationData(context, operationData);
				log.Warn($"Cheque operation {operationData.ExternalId} failed: {exception.Message}");
				throw;
			}
		}

		/// <summary>
		/// FD_NOT_FOUND sets the status to New without saving and returns false so the caller forms
		/// the cheque. A listed critical code throws; such exceptions fall outside DoCheque's try,
		/// so the saved status is left as it was. Otherwise the found document's numbers fill the
		/// record, which is saved as Success.
		/// </summary>
		private static bool TryFillExisting(OperationData operationData, IApiClient apiClient, IOperationDataContext context, ILog log)
		{
			var request = PrintByIdRequestModel.CreateFrom(operationData.ExternalId);
			var response = apiClient.PrintByExternalId(request);
			if (response.IsDocumentNotFound())
			{
				log.Info($"Cheque operation {operationData.ExternalId} is not on the device, it is formed anew");
				operationData.Status = OperationStatus.New;
				return false;
			}

			response.ThrowIfErrors();
			operationData.UpdateWith(response.Data);
			operationData.Status = OperationStatus.Success;
			SaveOperationData(context, operationData);
			log.Info($"Cheque operation {operationData.ExternalId} found on the device as document {operationData.DocumentNumber}");
			return true;
		}

		private static OperationData LoadOperationData(IOperationDataContext context)
		{
			var json = context.GetCustomData();
			// Missing or empty custom data means no earlier attempt, so a new record is created.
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
