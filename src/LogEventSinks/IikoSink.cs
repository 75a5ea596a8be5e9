using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.LogEventSinks
{
   public class IikoSink : ILogEventSink
   {
      private readonly IFormatProvider _formatProvider;

      public IikoSink(IFormatProvider formatProvider)
      {
         _formatProvider = formatProvider;
      }

      /// <summary>
      /// Error and Fatal events carry their exception when present; Information maps to Info; every
      /// other level, including Debug, is written as Warn.
      /// </summary>
      public void Emit(LogEvent logEvent)
      {
         var message = logEvent.RenderMessage(_formatProvider);

         if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
         {
            PluginContext.Log.Error(message, logEvent.Exception);
            return;
         }
         else if (logEvent.Level >= LogEventLevel.Error)
         {
            PluginContext.Log.Error(message);
            return;
         }
         else if (logEvent.Level == LogEventLevel.Information)
         {
            PluginContext.Log.Info(message);
            return;
         }
         else
         {
            PluginContext.Log.Warn(message);
            return;
         }
      }
   }
}
