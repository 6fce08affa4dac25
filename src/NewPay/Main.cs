/*
 * Logs NewPay's start, with the host terminal's name, and its stop. Run needs NewPay's
 * PluginContext initialized first, or Operations is null there.
 */
using Serilog;
using System;
using System.Collections.Generic;

namespace Plugin.NewPay
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("NewPay started on terminal {TerminalName}", PluginContext.Operations.GetHostTerminal().Name);
        }

        public static void Stop()
        {
            Log.Information("NewPay stopped");
        }
    }
}
