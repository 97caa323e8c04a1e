// Stand-in for the fiscal device (and the OpenTelemetry collector), written for this project's
// tests and tries. Usage: dotnet run --project stubs/ValrilinDevice -- [port]   (default 5555)
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ValrilinDevice
{
    static class Program
    {
        static int Main(string[] args)
        {
            var port = 5555;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: ValrilinDevice [port]");
                return 2;
            }

            using var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                stop.Set();
            });

            using (var server = new DeviceServer(port))
            {
                server.Start();
                Console.WriteLine($"Device stand-in listening on http://127.0.0.1:{port}/");
                stop.WaitOne();
            }
            Console.WriteLine("Device stand-in stopped");
            return 0;
        }
    }
}
