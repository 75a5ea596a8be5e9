/*
 * Drives the plug-in through start and stop while capturing the console, where the host log is
 * written. The tests check which lines the host receives, their order and level prefixes, and what
 * reaches Sentry. They also check how the Serilog-to-host sink maps levels, renders values with a
 * format provider and writes an exception. Each start sets the host's terminal, group and
 * restaurant afresh, because that state is static and shared between tests.
 */
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Serilog.Events;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Plugin.Tests
{
   /// <summary>
   /// The plug-in's state is static, so every test stays in this class, which xunit runs one test at
   /// a time. The host log is read where the host stand-in writes it: the console.
   /// </summary>
   public class PluginTests
   {
      private const string Running = "INFO SailPlay running: project \"iiko-sailplay\", env \"dev\", version \"10.12.46.3\"";
      private const string Startup = "WARN Start project:\"iiko-sailplay\", version:\"10.12.46.3\", env:\"dev\"";

      /// <summary>
      /// Swaps console output for a buffer while the action runs and returns the buffer's non-empty
      /// lines, so only what the action itself writes is checked.
      /// </summary>
      private static string[] HostLog(Action action)
      {
         var console = new StringWriter();
         Console.SetOut(console);
         action();
         return console.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
      }

      private static EntryPoint Start(bool withRestaurant)
      {
         PluginContext.Operations.HostTerminal = new Terminal { Id = Guid.NewGuid(), Name = "Terminal 1" };
         PluginContext.Operations.HostTerminalsGroup = new TerminalsGroup { Id = Guid.NewGuid(), Name = "Main hall" };
         // Without a restaurant the host returns null, which is the case the second test covers.
         PluginContext.Operations.HostRestaurant = withRestaurant ? new Restaurant { Name = "Cafe", CompanyName = "Cafe LLC" } : null;
         return new EntryPoint();
      }

      [Fact]
      public void StartLogsTheSailPlayPartThenTheStartupLine()
      {
         EntryPoint plugin = null;
         // The plug-in is created inside the capture but disposed outside it, so the stop lines
         // stay out of this check.
         var lines = HostLog(() => plugin = Start(true));
         plugin.Dispose();

         // Only INFO and WARN lines are compared, so other console output such as the view
         // session's line doesn't matter, while the order of the two lines is still checked.
         Assert.Equal(new[] { Running, Startup }, lines.Where(line => line.StartsWith("INFO") || line.StartsWith("WARN")));
      }

      [Fact]
      public void StartsOnAHostWithoutARestaurant()
      {
         EntryPoint plugin = null;
         var lines = HostLog(() => plugin = Start(false));
         plugin.Dispose();

         Assert.Contains(Startup, lines);
         Assert.DoesNotContain(lines, line => line.StartsWith("ERROR"));
      }

      [Fact]
      public void StopLogsTheSailPlayStopThenPluginStoppedAndClosesTheLogger()
      {
         var plugin = Start(true);
         var lines = HostLog(() =>
         {
            plugin.Dispose();
            // Written through the global Serilog logger after Dispose; its absence from the host
            // log shows that logger no longer forwards there.
            Log.Warning("after stop");
         });

         Assert.Equal("INFO SailPlay stopped.", lines.First());
         Assert.Equal("INFO Plugin stopped.", lines.Last());
         Assert.DoesNotContain("WARN after stop", lines);
      }

      [Fact]
      public void StartupWarningIsASentryEventAndTheSailPlayLineABreadcrumb()
      {
         var plugin = Start(true);
         // Read before Dispose; a non-empty id shows that start captured a Sentry event.
         var lastEventId = SentrySdk.LastEventId;
         Breadcrumb[] breadcrumbs = null;
         SentrySdk.ConfigureScope(scope => breadcrumbs = scope.Breadcrumbs.ToArray());
         plugin.Dispose();

         Assert.NotEqual(SentryId.Empty, lastEventId);
         // A breadcrumb holds the rendered message without the level prefix the host log adds, so
         // the prefix is put back before comparing.
         Assert.Contains(breadcrumbs, breadcrumb => "INFO " + breadcrumb.Message == Running);
      }

      [Theory]
      [InlineData(LogEventLevel.Error, true, "ERROR")]
      [InlineData(LogEventLevel.Error, false, "ERROR")]
      [InlineData(LogEventLevel.Information, false, "INFO")]
      [InlineData(LogEventLevel.Fatal, true, "ERROR")]
      public void HostLogSinkMapsLevelsAndUsesTheFormatProvider(LogEventLevel level, bool withException, string expectedLevel)
      {
         var exception = withException ? new InvalidOperationException("boom") : null;
         // With de-DE the value 1.5 renders as "1,5", which shows the sink uses the format
         // provider.
         var logger = new LoggerConfiguration().WriteTo.IikoSink(new CultureInfo("de-DE")).CreateLogger();

         var lines = HostLog(() => logger.Write(level, exception, "Value {Value}", 1.5));

         // An exception that was never thrown has no stack trace, so its ToString is one line of
         // type and message that follows the message line. Without an exception the null entry is
         // dropped. Fatal, like Error, reaches the host as ERROR.
         var expected = new[] { expectedLevel + " Value 1,5", exception?.ToString() };
         Assert.Equal(expected.Where(line => line != null), lines);
      }
   }
}
