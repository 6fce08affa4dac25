/*
 * Plugin entry point for the Resto.Front.Api host. The constructor configures Serilog with a
 * Sentry sink and IikoSink, initializes the NewPay plugin context and ViewSession, and then starts
 * Plugin.NewPay.Main, which is handed the shared subscriptions stack. Dispose undoes this: it
 * stops Main, disposes the stacked subscriptions in last-in-first-out order, shuts down
 * ViewSession and flushes the logger. A startup failure skips the remaining steps and is written
 * to the host log instead of escaping the constructor.
 */
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Plugin.NewPay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack, so that teardown disposes subscriptions in the reverse order of registration.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger is configured first so later steps can log through its sinks.
                // Building it queries the host terminal and restaurant, so the host API must
                // already be reachable.
                InitializeComponents();
                ViewSession.Initialize();

                Plugin.NewPay.Main.Run(subscriptions);
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", "iiko-fps", "0.4.26", "dev");
            }
            catch (Exception ex)
            {
                // Serilog may not be configured if startup failed, so the error goes to the host's
                // own log.
                Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Plugin.NewPay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                    .Enrich.WithProperty("ProjectName", "iiko-fps")
                    .Enrich.WithProperty("SourceName", "plugin")
                    .Enrich.WithProperty("ReleaseVersion", "0.4.26")
                    .Enrich.WithProperty("ReleaseType", "dev")
                    .WriteTo.Sentry(item =>
                    {
                        item.Dsn = "https://publickey@sentry.example/1";
                        item.SendDefaultPii = true;
                        item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                        item.MaxBreadcrumbs = 300;
                        item.Environment = "dev";
                        item.Release = "0.4.26";
                        item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                        // Information and above only become breadcrumbs, while Warning and above
                        // are sent as events. The startup message is logged at Warning, so it is
                        // sent as an event.
                        item.MinimumEventLevel = LogEventLevel.Warning;
                        item.DefaultTags.Add("ProjectName", "iiko-fps");
                        item.DefaultTags.Add("SourceName", "plugin");
                        item.DefaultTags.Add("ReleaseVersion", "0.4.26");
                        item.DefaultTags.Add("ReleaseType", "dev");

                        AddIikoTags(item);
                    })
                    .WriteTo.IikoSink()
                    .CreateLogger();
        }

        /// <summary>
        /// Tags every Sentry event with the host terminal's id and name and the restaurant's
        /// company and department. These values are read once, when the logger is created.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("CompanyName", restaurant.CompanyName);
            item.DefaultTags.Add("DepartmentId", restaurant.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // Main stops before subscriptions are disposed. Each teardown step has its own
                // try, so one failure does not skip the rest.
                Plugin.NewPay.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
                // ignored
            }
            catch (Exception ex)
            {
                Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
            }

            while (subscriptions.Any())
            {
                try
                {
                    // Pop removes the item before Dispose runs, so a subscription that throws is
                    // not retried and the loop ends.
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    // ignored
                }
                catch (Exception ex)
                {
                    Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                Resto.Front.Api.PluginContext.Log.Error(ex.Message, ex);
            }
            // Runs after the other teardown steps so that anything Serilog buffered is sent before
            // the sinks close.
            Log.CloseAndFlush();

            Resto.Front.Api.PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
