// Small working replacement for Sentry.Serilog (not served): a Serilog sink that hands events on
// to the Sentry SDK as breadcrumbs and events.
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Sentry.Serilog
{
   public class SentrySerilogOptions : SentryOptions
   {
      public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
      public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
   }

   public sealed class SentrySink : ILogEventSink, IDisposable
   {
      private readonly SentrySerilogOptions _options;
      private readonly IDisposable _sdk;

      public SentrySink(SentrySerilogOptions options)
      {
         _options = options;
         _sdk = SentrySdk.Init(options);
      }

      /// <summary>
      /// Serilog's levels run Verbose to Fatal (0 to 5), Sentry's Debug to Fatal (0 to 4) and its
      /// breadcrumb levels Debug to Fatal (-1 to 3).
      /// </summary>
      public void Emit(LogEvent logEvent)
      {
         var message = logEvent.RenderMessage();
         var level = (int)logEvent.Level;

         if (logEvent.Level >= _options.MinimumEventLevel)
         {
            var sentryEvent = new SentryEvent(logEvent.Exception)
            {
               Message = message,
               Level = (SentryLevel)Math.Max(level - 1, 0)
            };
            foreach (var property in logEvent.Properties)
            {
               sentryEvent.SetExtra(property.Key, (property.Value as ScalarValue)?.Value ?? property.Value.ToString());
            }
            SentrySdk.CaptureEvent(sentryEvent);
         }

         if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
         {
            SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Math.Max(level - 2, -1));
         }
      }

      public void Dispose()
      {
         _sdk.Dispose();
      }
   }
}

namespace Serilog
{
   public static class SentrySinkExtensions
   {
      public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configureOptions)
      {
         var options = new SentrySerilogOptions();
         configureOptions(options);
         return loggerConfiguration.Sink(new SentrySink(options));
      }
   }
}
