// Stand-in for the restaurant front-end: creates the plug-in, creates the cash register from the
// registered factory with the settings given as "Name=value", starts it and runs the jobs named
// on the command line in order, printing each result as JSON. A job that needs the front-end's
// task reads it from a JSON file ("cheque=samples/sale.json"); a cheque keeps its operation's
// custom data beside its file ("sale.json.operation.json"), so running it again is the same
// operation. Exit code 1 when any job failed.
//
//   dotnet run --project stubs/FrontHost -- [Name=value ...] job[=file] [job[=file] ...]
//   jobs: info, setup [Name=value ...], stop, remove, open-shift, cheque=F, x-report, z-report,
//         pay-in=F, pay-out=F, open-drawer, correction=F, status, data, query-info, driver-parameters
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FrontHost;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Devices;

var json = new JsonSerializerSettings { Formatting = Formatting.Indented, Converters = { new StringEnumConverter() } };
var failed = false;

using var host = new Host(Console.Error);
var device = (IFfdCashRegister)host.Factory.Create(Guid.NewGuid(), host.Settings(args.TakeWhile(Host.IsSetting)));
Console.WriteLine($"Factory {host.Factory.CodeName}: device {device.DeviceName}");

Run("start", () => { device.Start(); return Info(); });

var jobs = args.SkipWhile(Host.IsSetting).ToList();
for (var i = 0; i < jobs.Count; i++)
{
    var parts = jobs[i].Split('=', 2);
    var file = parts.Length > 1 ? parts[1] : null;
    var values = jobs.Skip(i + 1).TakeWhile(Host.IsSetting).ToList();
    i += values.Count;
    Run(jobs[i - values.Count], () => Job(parts[0], file, values));
}

device.Stop();
return failed ? 1 : 0;

object Job(string name, string file, List<string> values)
{
    var task = file is null ? new JObject() : JObject.Parse(File.ReadAllText(file));
    var cashier = new HostUser((string)task["Cashier"] ?? "Кассир");
    switch (name)
    {
        case "info": return Info();
        case "setup": device.Setup(host.Settings(args.TakeWhile(Host.IsSetting).Concat(values))); return Info();
        case "stop": device.Stop(); return Info();
        case "remove": device.RemoveDevice(); return Info();
        case "open-shift": return device.DoOpenSession(new OpenSessionTask { Id = Guid.NewGuid(), CashierName = cashier.Name }, cashier, null);
        case "cheque": return device.DoCheque(Cheque(task), null, new FileOperationDataContext(file + ".operation.json"), host.Operations);
        case "x-report": return device.DoXReport(new XReportTask(), cashier, null);
        case "z-report": return device.DoZReport(null, new ZReportTask { Id = Guid.NewGuid() }, cashier, null);
        case "pay-in": return device.DoPayIn(task.ToObject<PayInTask>(), cashier, null);
        case "pay-out": return device.DoPayOut(task.ToObject<PayOutTask>(), cashier, null);
        case "open-drawer": device.OpenDrawer(cashier, null); return new { DrawerOpened = device.IsDrawerOpened() };
        case "correction": return device.DoFfd11Correction(task.ToObject<Ffd11CorrectionTask>(JsonSerializer.Create(json)), cashier, null);
        case "status": return device.GetCashRegisterStatus(new GetCashRegisterStatusTask());
        case "data": return device.GetCashRegisterData();
        case "query-info": return device.GetQueryInfo();
        case "driver-parameters": return device.GetCashRegisterDriverParameters();
        default: throw new ArgumentException($"Unknown job {name}");
    }
}

// The order a cheque belongs to, with its comment or its banquet reserve's, as the front-end holds it.
ChequeTask Cheque(JObject task)
{
    var cheque = task.ToObject<ChequeTask>();
    var order = task["Order"];
    if (cheque.OrderId == Guid.Empty)
        cheque.OrderId = Guid.NewGuid();
    Guid? reserveId = order?["ReserveComment"] is null ? null : Guid.NewGuid();
    if (reserveId.HasValue)
        host.Operations.Reserves[reserveId.Value] = new HostReserve { Comment = (string)order["ReserveComment"] };
    host.Operations.Orders[cheque.OrderId] = new HostOrder
    {
        Comment = (string)order?["Comment"],
        IsBanquetOrder = (bool?)order?["IsBanquetOrder"] ?? false,
        ReserveId = reserveId
    };
    return cheque;
}

object Info()
{
    var info = device.GetDeviceInfo();
    return new { info.State, info.Comment, Settings = Host.Describe(info.Settings) };
}

void Run(string name, Func<object> job)
{
    try
    {
        Console.WriteLine($"{name}: {JsonConvert.SerializeObject(job(), json)}");
    }
    catch (Exception exception)
    {
        failed = true;
        Console.WriteLine($"{name}: error {exception.GetType().Name}: {exception.Message}");
    }
}
