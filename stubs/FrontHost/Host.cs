// Stand-in for the restaurant front-end's side of the plug-in API: it loads the plug-in the way
// the front-end does (the IFrontPlugin class of the plug-in's assembly), hands it a log and the
// operations it calls, takes the cash register factory it registers and builds device settings
// from the factory's defaults. It is not the front-end: no orders, no UI, no payments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;

namespace FrontHost
{
    public sealed class Host : IDisposable
    {
        public const string PluginAssembly = "Resto.Front.Api.TJValrilinPlugin.dll";

        private readonly IFrontPlugin plugin;

        public Host(TextWriter log)
        {
            Operations = new HostOperations();
            PluginContext.Initialize(new HostLog(log), Operations, new HostIntegration());
            var assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, PluginAssembly));
            var pluginType = assembly.GetExportedTypes().Single(type => typeof(IFrontPlugin).IsAssignableFrom(type));
            plugin = (IFrontPlugin)Activator.CreateInstance(pluginType);
        }

        public HostOperations Operations { get; }

        public ICashRegisterFactory Factory => Operations.Factories.Single();

        /// <summary>The factory's default settings with the user's "Name=value" changes.</summary>
        public CashRegisterSettings Settings(IEnumerable<string> values)
        {
            var settings = Factory.DefaultDeviceSettings;
            foreach (var pair in values)
            {
                var parts = pair.Split('=', 2);
                if (parts[0] == nameof(settings.Autorun))
                {
                    settings.Autorun = bool.Parse(parts[1]);
                    continue;
                }

                var setting = settings.CustomSettings.SingleOrDefault(s => s.Name == parts[0])
                    ?? throw new ArgumentException($"No setting {parts[0]}");
                switch (setting)
                {
                    case DeviceStringSetting text: text.Value = parts[1]; break;
                    case DeviceBooleanSetting flag: flag.Value = bool.Parse(parts[1]); break;
                    case DeviceNumberSetting number:
                        number.Value = parts[1].Length == 0 ? null : decimal.Parse(parts[1], CultureInfo.InvariantCulture);
                        break;
                    case DeviceEnumSetting choice:
                        if (choice.Values.All(v => v.Name != parts[1]))
                            throw new ArgumentException($"{parts[0]} has no value {parts[1]}");
                        choice.Values.ForEach(v => v.IsDefault = v.Name == parts[1]);
                        break;
                }
            }

            return settings;
        }

        public static bool IsSetting(string argument) => argument.Contains('=') && char.IsUpper(argument[0]);

        public static IDictionary<string, object> Describe(DeviceSettings settings) =>
            settings.CustomSettings.ToDictionary(s => s.Name, s => s switch
            {
                DeviceStringSetting text => text.Value,
                DeviceBooleanSetting flag => flag.Value,
                DeviceNumberSetting number => number.Value,
                DeviceEnumSetting choice => (object)choice.Values.First(v => v.IsDefault).Name,
                _ => null
            });

        public void Dispose() => plugin.Dispose();
    }

    public sealed class HostLog : ILog
    {
        private readonly TextWriter writer;

        public HostLog(TextWriter writer) => this.writer = writer;

        public void Info(string message) => writer.WriteLine("[info] " + message);
        public void Warn(string message) => writer.WriteLine("[warn] " + message);
        public void WarnFormat(string format, params object[] args) => Warn(string.Format(format, args));
        public void Error(string message) => writer.WriteLine("[error] " + message);
    }

    public sealed class HostIntegration : IIntegrationService
    {
        /// <summary>
        /// This stub returns the same fixed text on every call, while the front-end reports the
        /// version of the application that is actually running.
        /// </summary>
        public string GetApplicationVersion() => "front-host stand-in 1.0";
    }

    public sealed class HostOrder : IOrder
    {
        public bool IsBanquetOrder { get; set; }
        public Guid? ReserveId { get; set; }
        public string Comment { get; set; }
    }

    public sealed class HostReserve : IReserve
    {
        public string Comment { get; set; }
    }

    public sealed class HostUser : IUser
    {
        public HostUser(string name) => Name = name;

        public string Name { get; }
    }

    public sealed class HostOperations : IOperationService, IRestaurant, ITerminal
    {
        public List<ICashRegisterFactory> Factories { get; } = new List<ICashRegisterFactory>();
        public Dictionary<Guid, HostOrder> Orders { get; } = new Dictionary<Guid, HostOrder>();
        public Dictionary<Guid, HostReserve> Reserves { get; } = new Dictionary<Guid, HostReserve>();

        /// <summary>
        /// In this stub CrmId is fixed at 1001 and both GUIDs are generated anew on each run, so
        /// anything keyed on them changes between runs, unlike the lasting identifiers of a real
        /// restaurant and terminal.
        /// </summary>
        public int? CrmId => 1001;
        public Guid DepartmentId { get; } = Guid.NewGuid();
        public Guid Id { get; } = Guid.NewGuid();

        public IOrder GetOrderById(Guid orderId) => Orders[orderId];
        public IReserve GetReserveById(Guid reserveId) => Reserves[reserveId];
        public IRestaurant GetHostRestaurant() => this;
        public ITerminal GetHostTerminal() => this;

        public IDisposable RegisterCashRegisterFactory(ICashRegisterFactory factory)
        {
            Factories.Add(factory);
            return new Registration(() => Factories.Remove(factory));
        }

        private sealed class Registration : IDisposable
        {
            private readonly Action release;
            public Registration(Action release) => this.release = release;
            public void Dispose() => release();
        }
    }

    /// <summary>Keeps an operation's custom data in a file, as the front-end keeps it per operation.</summary>
    public sealed class FileOperationDataContext : IOperationDataContext
    {
        private readonly string path;

        public FileOperationDataContext(string path) => this.path = path;

        public string GetCustomData() => File.Exists(path) ? File.ReadAllText(path) : null;
        public void SetCustomData(string data) => File.WriteAllText(path, data);
    }
}
