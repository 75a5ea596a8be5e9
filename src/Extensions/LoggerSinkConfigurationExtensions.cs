/*
 * Adds a Serilog sink-configuration method, so a logger can be built with WriteTo.IikoSink(). It
 * registers an IikoSink that renders each event with the given format provider, or the default one
 * when null.
 */
using Serilog;
using Serilog.Configuration;
using System;

namespace Plugin.Extensions
{
   public static class LoggerSinkConfigurationExtensions
   {
      /// <summary>
      /// Log sink.
      /// </summary>
      /// <param name="loggerConfiguration">Configuration</param>
      /// <param name="formatProvider">Format provider.</param>
      /// <returns>Logger configuration.</returns>
      public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
      {
         return loggerConfiguration.Sink(new LogEventSinks.IikoSink(formatProvider));
      }
   }
}
