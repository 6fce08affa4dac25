/*
 * Passes Serilog events on to whatever iikoFront log sits in Resto.Front.Api.PluginContext.Log.
 * The IikoSink extension adds an IikoLogSink to a logger configuration, and that sink renders each
 * event's message to text.
 */
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension
{
    public static class IikoSinkExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration sinkConfiguration)
        {
            return sinkConfiguration.Sink(new IikoLogSink());
        }
    }

    public class IikoLogSink : ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            // The log is read on every event, so it must be set before anything is logged; if it
            // is null, the call below throws.
            var log = Resto.Front.Api.PluginContext.Log;
            var message = logEvent.RenderMessage();
            // Error and Fatal go to Error with their exception. Warning goes to Warn. Verbose,
            // Debug and Information all go to Info, which drops any exception.
            if (logEvent.Level >= LogEventLevel.Error)
                log.Error(message, logEvent.Exception);
            else if (logEvent.Level == LogEventLevel.Warning)
                log.Warn(message);
            else
                log.Info(message);
        }
    }
}
