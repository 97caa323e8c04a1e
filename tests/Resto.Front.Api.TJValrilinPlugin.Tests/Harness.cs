using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using FrontHost;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Devices;
using ValrilinDevice;
using Xunit;

// The plug-in reads its context from the one static PluginContext, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    /// <summary>
    /// The program as the front-end joins it: the host stand-in creates Plugin, the registered
    /// factory creates the device, which talks over loopback HTTP to the device stand-in.
    /// </summary>
    internal sealed class Harness : IDisposable
    {
        public readonly StringWriter DeviceLog = new StringWriter();
        public readonly StringWriter PluginLog = new StringWriter();
        public readonly DeviceServer Server;
        public readonly Host Host;
        public readonly IFfdCashRegister Device;
        public readonly int Port = FreePort();

        public Harness(bool start = true, params string[] settings)
        {
            Server = new DeviceServer(Port) { Log = DeviceLog };
            Server.Start();
            Host = new Host(PluginLog);
            Device = (IFfdCashRegister)Host.Factory.Create(Guid.NewGuid(), Host.Settings(Settings(settings)));
            if (start)
                Device.Start();
        }

        public string Url => $"http://127.0.0.1:{Port}";

        public string[] Settings(params string[] values) => values.Prepend($"DevicePort={Port}").ToArray();

        public static HostUser Cashier { get; } = new HostUser("Иванова");

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void OpenShift() => Device.DoOpenSession(new OpenSessionTask { Id = Guid.NewGuid(), CashierName = Cashier.Name }, Cashier, null);

        /// <summary>A cheque of one order, registered with the host so its comment can be read.</summary>
        public ChequeTask Cheque(decimal resultSum, decimal cash, decimal card, params ChequeSale[] sales)
        {
            var orderId = Guid.NewGuid();
            Host.Operations.Orders[orderId] = new HostOrder { Comment = "У окна" };
            return new ChequeTask
            {
                OrderId = orderId,
                OrderNumber = 17,
                Sales = sales.ToList(),
                CashPayment = cash,
                CardPayments = card > 0 ? new() { new ChequeCardPayment { Sum = card } } : new(),
                ResultSum = resultSum
            };
        }

        public static ChequeSale Sale(string name, decimal price, decimal amount, decimal sum) =>
            new ChequeSale { Name = name, Price = price, Amount = amount, Sum = sum };

        public void Dispose()
        {
            Device.Stop();
            Host.Dispose();
            Server.Dispose();
        }
    }

    internal sealed class MemoryContext : IOperationDataContext
    {
        public string Data;

        public string GetCustomData() => Data;
        public void SetCustomData(string data) => Data = data;
    }
}
