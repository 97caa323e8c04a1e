// Stand-in for the fiscal device (and the OpenTelemetry collector), written for this project's
// tests and tries. This file is the device side: the JSON methods under /api/ and the in-memory
// state they share (shift, counters, cash drawer, per-shift totals, documents by externalId).
// All amounts are long minor units (kopecks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ValrilinDevice
{
    public sealed partial class DeviceServer
    {
        const string Success = "SUCCESS";
        const string InvalidDoc = "INVALID_DOC";
        const string UnknownError = "UNKNOWN_ERROR";
        const string ShiftMustBeOpened = "SHIFT_MUST_BE_OPENED";
        const string ShiftMustBeClosed = "SHIFT_MUST_BE_CLOSED";
        const string ValueIsNegative = "VALUE_IS_NEGATIVE";
        const string DuplicatedExternalId = "DUPLICATED_EXTERNAL_ID";
        const string CashNotEnough = "CASH_NOT_ENOUGH";
        const string BalanceIsNegative = "BALANCE_IS_NEGATIVE";
        const string DocumentNotFound = "FD_NOT_FOUND";

        const string Inn = "7700000000";
        const string SerialNumber = "VLR-0001";

        static readonly string[] OperationTypes = { "INCOME", "REVERT_INCOME", "EXPENDITURE", "REVERT_EXPENDITURE" };

        Dictionary<string, Func<JsonObject, JsonObject>> CreateHandlers() => new Dictionary<string, Func<JsonObject, JsonObject>>
        {
            ["deviceStatus"] = DeviceStatus,
            ["openShift"] = OpenShift,
            ["closeShift"] = CloseShift,
            ["getXReport"] = GetXReport,
            ["formReceipt"] = r => FormReceipt(r, false),
            ["formCorrectionReceipt"] = r => FormReceipt(r, true),
            ["getFDByExternalID"] = GetFdByExternalId,
            ["addCash"] = AddCash,
            ["removeCash"] = RemoveCash,
            ["openDrawer"] = OpenDrawer,
        };

        /// <summary>Parses the body, runs the method under the lock and logs one line.</summary>
        JsonObject HandleApi(string method, string body)
        {
            lock (sync)
            {
                JsonObject reply;
                var details = "";
                try
                {
                    if (!(JsonNode.Parse(body) is JsonObject request))
                    {
                        throw new BadDocument("the body is not a JSON object");
                    }
                    details = Describe(method, request);
                    reply = handlers[method](request);
                }
                catch (Exception ex) when (ex is JsonException || ex is BadDocument)
                {
                    reply = Error(InvalidDoc, ex is BadDocument ? ex.Message : "the body is not JSON");
                }
                catch (Exception ex)
                {
                    reply = Error(UnknownError, ex.Message);
                }

                var rc = (string)reply["rc"];
                var outcome = rc == Success
                    ? $"[shift {shiftNumber} {(shiftOpen ? "open" : "closed")}, fd {fdNumber}, receipt {receiptNumber}, drawer {drawer}]"
                    : $"({reply["message"]})";
                WriteLine($"{method}{details} -> {rc} {outcome}");
                return reply;
            }
        }

        JsonObject DeviceStatus(JsonObject request)
        {
            return Ok(new JsonObject
            {
                ["registered"] = true,
                ["registrationInformation"] = new JsonObject
                {
                    ["inn"] = Inn,
                    ["orgName"] = "Test org",
                    ["physicalAddress"] = "Test address",
                    ["regNumber"] = "0000000001012345",
                },
                ["shiftStatus"] = shiftOpen,
                ["serialNumber"] = SerialNumber,
                ["fdNumber"] = fdNumber,
                ["shiftNumber"] = shiftNumber,
                ["queueCount"] = 0,
                ["onlineStatus"] = true,
                ["isPaperPresent"] = true,
            });
        }

        JsonObject OpenShift(JsonObject request)
        {
            if (shiftOpen)
            {
                return Error(ShiftMustBeClosed, "shift is already open");
            }

            shiftOpen = true;
            shiftNumber++;
            receiptNumber = 0;
            totals.Clear();
            fdNumber++;
            return Ok(new JsonObject { ["fdNumber"] = fdNumber, ["fpd"] = Fpd(fdNumber, 0), ["onlineStatus"] = true });
        }

        JsonObject CloseShift(JsonObject request)
        {
            if (!shiftOpen)
            {
                return Error(ShiftMustBeOpened, "shift is closed");
            }

            shiftOpen = false;
            fdNumber++;
            return Ok(new JsonObject
            {
                ["fdNumber"] = fdNumber,
                ["fpd"] = Fpd(fdNumber, 0),
                ["onlineStatus"] = true,
                ["report"] = new JsonObject { ["inn"] = Inn, ["shiftNumber"] = shiftNumber },
            });
        }

        JsonObject GetXReport(JsonObject request)
        {
            if (!shiftOpen)
            {
                return Error(ShiftMustBeOpened, "shift is closed");
            }

            return Ok(new JsonObject
            {
                ["shiftNumber"] = shiftNumber,
                ["currentTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["receiptsInfo"] = new JsonArray(totals.Select(t => (JsonNode)new JsonObject
                {
                    ["receiptType"] = t.Key,
                    ["receiptTotalCounter"] = new JsonObject { ["amount"] = t.Value },
                }).ToArray()),
            });
        }

        /// <summary>formReceipt and, with correction set, formCorrectionReceipt.</summary>
        JsonObject FormReceipt(JsonObject request, bool correction)
        {
            if (!shiftOpen)
            {
                return Error(ShiftMustBeOpened, "shift is closed");
            }

            var operationType = Str(request, "operationType");
            if (operationType == null)
            {
                return Error(InvalidDoc, "operationType is missing");
            }
            if (!OperationTypes.Contains(operationType))
            {
                return Error(InvalidDoc, $"unknown operationType {operationType}");
            }
            var products = Objects(request, "products");
            if (products.Count == 0)
            {
                return Error(InvalidDoc, "products are missing");
            }
            if (correction && (Str(request, "correctionType") == null || !(request["correctionReason"] is JsonObject)))
            {
                return Error(InvalidDoc, "correctionType or correctionReason is missing");
            }

            var sum = Long(request, "receiptSum");
            var cash = Long(request, "receiptCash");
            if (sum <= 0)
            {
                return Error(ValueIsNegative, "receiptSum must be positive");
            }
            if (products.Any(p => Long(p, "sum") < 0 || Long(p, "price") < 0))
            {
                return Error(ValueIsNegative, "a product sum or price is negative");
            }

            var externalId = Str(request, "externalId");
            if (!string.IsNullOrEmpty(externalId) && documents.ContainsKey(externalId))
            {
                return Error(DuplicatedExternalId, $"externalId {externalId} is already used");
            }

            var takesCash = operationType == "REVERT_INCOME" || operationType == "EXPENDITURE";
            if (takesCash && cash > drawer)
            {
                return Error(CashNotEnough, $"cash in drawer {drawer}");
            }

            drawer += takesCash ? -cash : cash;
            fdNumber++;
            receiptNumber++;

            if (!correction)
            {
                totals[operationType] = totals.GetValueOrDefault(operationType) + sum;
            }

            var document = new Document(fdNumber, Fpd(fdNumber, sum), shiftNumber, receiptNumber);
            if (!string.IsNullOrEmpty(externalId))
            {
                documents[externalId] = document;
            }
            return Ok(new JsonObject
            {
                ["fdNumber"] = document.FdNumber,
                ["fpd"] = document.Fpd,
                ["onlineStatus"] = true,
                ["shiftNumber"] = document.ShiftNumber,
                ["receiptNumber"] = document.ReceiptNumber,
            });
        }

        /// <summary>The real device puts the document's fields beside rc, not under "data".</summary>
        JsonObject GetFdByExternalId(JsonObject request)
        {
            var externalId = Str(request, "externalId");
            if (externalId == null || !documents.TryGetValue(externalId, out var document))
            {
                return Error(DocumentNotFound, $"no document with externalId {externalId}");
            }

            return new JsonObject
            {
                ["rc"] = Success,
                ["fdNumber"] = document.FdNumber,
                ["fpd"] = document.Fpd,
                ["shiftNumber"] = document.ShiftNumber,
                ["receiptNumber"] = document.ReceiptNumber,
                ["message"] = null,
            };
        }

        JsonObject AddCash(JsonObject request)
        {
            if (!shiftOpen)
            {
                return Error(ShiftMustBeOpened, "shift is closed");
            }
            var amount = Long(request, "addAmount");
            if (amount <= 0)
            {
                return Error(ValueIsNegative, "addAmount must be positive");
            }

            drawer += amount;
            fdNumber++;
            return Ok(new JsonObject());
        }

        JsonObject RemoveCash(JsonObject request)
        {
            if (!shiftOpen)
            {
                return Error(ShiftMustBeOpened, "shift is closed");
            }
            var amount = Long(request, "removeAmount");
            if (amount <= 0)
            {
                return Error(ValueIsNegative, "removeAmount must be positive");
            }
            if (amount > drawer)
            {
                return Error(BalanceIsNegative, $"balance {drawer}");
            }

            drawer -= amount;
            fdNumber++;
            return Ok(new JsonObject());
        }

        JsonObject OpenDrawer(JsonObject request)
        {
            return Ok(new JsonObject());
        }

        /// <summary>The important request values for the log line, read without failing.</summary>
        static string Describe(string method, JsonObject r)
        {
            switch (method)
            {
                case "openShift":
                    return $" cashier={Text(r["cashier"])} externalId={Text(r["externalId"])}";
                case "closeShift":
                    return $" cashier={Text(r["cashier"])} externalId={Text(r["externalId"])} customMessage={Text(r["customMessage"], true)}";
                case "formReceipt":
                case "formCorrectionReceipt":
                    var products = (r["products"] as JsonArray)?.ToList() ?? new List<JsonNode>();
                    var commodities = products.Select(p => Text((p as JsonObject)?["commodity"]));
                    var vats = ((r["taxes"] as JsonObject)?["vats"] as JsonArray)?.Select(v => v as JsonObject)
                        .Select(v => $"{Text(v?["vatCode"])}:{Text(v?["vatSum"])}");
                    var correction = method == "formCorrectionReceipt"
                        ? $" correctionType={Text(r["correctionType"])} correctionReason={Text(r["correctionReason"], true)}"
                        : "";
                    return $" externalId={Text(r["externalId"])} operationType={Text(r["operationType"])}{correction}"
                        + $" receiptSum={Text(r["receiptSum"])} receiptCash={Text(r["receiptCash"])}"
                        + $" receiptNonCash={Text(r["receiptNonCash"])} cashChangeAmount={Text(r["cashChangeAmount"])}"
                        + $" products={products.Count} commodities=[{string.Join(",", commodities)}]"
                        + $" vats=[{string.Join(",", vats ?? Enumerable.Empty<string>())}]"
                        + $" customMessage={Text(r["customMessage"], true)}";
                case "getFDByExternalID":
                    return $" externalId={Text(r["externalId"])}";
                case "addCash":
                    return $" addAmount={Text(r["addAmount"])}";
                case "removeCash":
                    return $" removeAmount={Text(r["removeAmount"])}";
                case "openDrawer":
                    return $" drawer opened (onTimeout={Text(r["onTimeout"])} offTimeout={Text(r["offTimeout"])} onQuantity={Text(r["onQuantity"])})";
                default:
                    return "";
            }
        }

        /// <summary>A value for the log: "-" when missing, plain text, or JSON when quoted is set.</summary>
        static string Text(JsonNode node, bool quoted = false)
        {
            if (node == null)
            {
                return "-";
            }
            if (!quoted && node is JsonValue value && value.TryGetValue<string>(out var text))
            {
                return text;
            }
            return node.ToJsonString(JsonOptions);
        }

        static JsonObject Ok(JsonObject data)
        {
            return new JsonObject { ["rc"] = Success, ["data"] = data, ["message"] = null };
        }

        static JsonObject Error(string rc, string message)
        {
            return new JsonObject { ["rc"] = rc, ["data"] = null, ["message"] = message };
        }

        /// <summary>A deterministic 10-digit fiscal sign: an FNV-1a hash of fdNumber and sum.</summary>
        static string Fpd(long fd, long sum)
        {
            var hash = 14695981039346656037UL;
            foreach (var b in Encoding.ASCII.GetBytes($"{fd}:{sum}"))
            {
                hash = (hash ^ b) * 1099511628211UL;
            }
            return (1_000_000_000UL + hash % 9_000_000_000UL).ToString(CultureInfo.InvariantCulture);
        }

        static string Str(JsonObject o, string name)
        {
            var node = o[name];
            if (node == null)
            {
                return null;
            }
            if (node is JsonValue value && value.TryGetValue<string>(out var text))
            {
                return text;
            }
            throw new BadDocument($"{name} must be a string");
        }

        static long Long(JsonObject o, string name)
        {
            var node = o[name];
            if (node == null)
            {
                return 0;
            }
            if (node is JsonValue value && value.TryGetValue<long>(out var number))
            {
                return number;
            }
            throw new BadDocument($"{name} must be a whole number");
        }

        static List<JsonObject> Objects(JsonObject o, string name)
        {
            var node = o[name];
            if (node == null)
            {
                return new List<JsonObject>();
            }
            if (node is JsonArray array && array.All(item => item is JsonObject))
            {
                return array.Cast<JsonObject>().ToList();
            }
            throw new BadDocument($"{name} must be an array of objects");
        }

        // Device state, guarded by sync.
        bool shiftOpen;
        long shiftNumber;
        long fdNumber;
        long receiptNumber;
        long drawer;
        readonly Dictionary<string, Func<JsonObject, JsonObject>> handlers;
        /// <summary>The shift's receipt sums by operationType, corrections left out.</summary>
        readonly Dictionary<string, long> totals = new Dictionary<string, long>();
        readonly Dictionary<string, Document> documents = new Dictionary<string, Document>();

        sealed record Document(long FdNumber, string Fpd, long ShiftNumber, long ReceiptNumber);

        sealed class BadDocument : Exception
        {
            public BadDocument(string message) : base(message) { }
        }
    }
}
