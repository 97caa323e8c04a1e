// Stand-in for the restaurant front-end's plug-in API (Resto.Front.Api), which no registry serves.
// It holds only the types and members that the plug-in calls, written from those calls, plus the
// hook the stand-in host uses to hand the plug-in its context.
using System;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Devices;

namespace Resto.Front.Api
{
    /// <summary>The front-end's log, handed to the plug-in through <see cref="PluginContext"/>.</summary>
    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void WarnFormat(string format, params object[] args);
        void Error(string message);
    }

    /// <summary>What the front-end offers the plug-in: its data and the device registrations.</summary>
    public interface IOperationService
    {
        IOrder GetOrderById(Guid orderId);
        IReserve GetReserveById(Guid reserveId);
        IRestaurant GetHostRestaurant();
        ITerminal GetHostTerminal();

        /// <summary>Disposing the result releases the registration.</summary>
        IDisposable RegisterCashRegisterFactory(ICashRegisterFactory factory);
    }

    public interface IIntegrationService
    {
        string GetApplicationVersion();
    }

    /// <summary>A plug-in's entry class; the front-end creates it and disposes it on unload.</summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ICafeSession
    {
    }

    public static class PluginContext
    {
        public static ILog Log { get; private set; }
        public static IOperationService Operations { get; private set; }
        public static IIntegrationService Integration { get; private set; }

        /// <summary>Called by the host before it creates the plug-in.</summary>
        public static void Initialize(ILog log, IOperationService operations, IIntegrationService integration)
        {
            Log = log;
            Operations = operations;
            Integration = integration;
        }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder
    {
        bool IsBanquetOrder { get; }
        Guid? ReserveId { get; }
        string Comment { get; }
    }

    public interface IReserve
    {
        string Comment { get; }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IRestaurant
    {
        int? CrmId { get; }
        Guid DepartmentId { get; }
    }

    public interface ITerminal
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface IUser
    {
        string Name { get; }
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
    }
}

namespace Resto.Front.Api.Exceptions
{
    /// <summary>A device error whose message the front-end shows to the user.</summary>
    public class DeviceException : Exception
    {
        public DeviceException(string message) : base(message)
        {
        }

        public DeviceException(string format, params object[] args) : base(string.Format(format, args))
        {
        }
    }

    public class DeviceNotStartedException : DeviceException
    {
        public DeviceNotStartedException() : base("The device is not started.")
        {
        }
    }
}
