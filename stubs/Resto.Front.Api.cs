// Stand-in for Resto.Front.Api, iikoFront's API; Host plays iikoFront on the console.
using Resto.Front.Api.Data.Organization;
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message, Exception exception);
    }

    public interface IOperationService
    {
        ITerminal GetHostTerminal();
        IRestaurant GetHostRestaurant();
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }

    public class Host : ILog, IOperationService, ITerminal, IRestaurant
    {
        public Guid Id { get; } = Guid.NewGuid();
        public Guid DepartmentId { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public ITerminal GetHostTerminal() => this;
        public IRestaurant GetHostRestaurant() => this;
        public void Info(string message) => Console.WriteLine("INFO " + message);
        public void Warn(string message) => Console.WriteLine("WARN " + message);
        public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + " " + exception);
    }
}

namespace Resto.Front.Api.Attributes
{
    public class PluginLicenseModuleIdAttribute : Attribute
    {
        /// <summary>
        /// moduleId is ignored in this stub; iikoFront uses it to check the plug-in's licence.
        /// </summary>
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface ITerminal
    {
        Guid Id { get; }
        string Name { get; }
    }

    public interface IRestaurant
    {
        string CompanyName { get; }
        Guid DepartmentId { get; }
    }
}
