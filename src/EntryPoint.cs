/*
 * Serves as the plugin's entry point. Construction sets up Serilog with Sentry and iiko sinks,
 * initializes the SailPlay plugin context and ViewSession, then starts Main with a shared stack of
 * subscriptions. Dispose tears these down in roughly reverse order: it stops Main, disposes each
 * stacked subscription, shuts ViewSession down and flushes the logger. Failures in either phase go
 * to the iiko log and are not thrown.
 */
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
   [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
   public sealed class EntryPoint : IFrontPlugin
   {
      /// <summary>
      /// Shared with Main.Run, and emptied in Dispose with the most recently pushed entry released
      /// first.
      /// </summary>
      private readonly Stack<IDisposable> subscriptions;

      public EntryPoint()
      {
         subscriptions = new Stack<IDisposable>();
         // Errors go to PluginContext.Log because the Serilog logger may not exist yet. They are
         // not rethrown, so the plugin still loads after a failed start.
         try
         {
            // Runs first so the Serilog logger exists before anything later logs through it.
            InitializeComponents();

            ViewSession.Initialize();
            Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);

            // Logged as Warning because Sentry here turns only Warning and above into events,
            // while lower levels become breadcrumbs.
            Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
              Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
         }
         catch (Exception e) { PluginContext.Log.Error(e.Message, e); }
      }

      private void InitializeComponents()
      {
         InitializeLogger();
         SailPlay.PluginContext.Initialize();
      }

      private static void InitializeLogger()
      {
         Log.Logger = new LoggerConfiguration()
              .Enrich.WithProperty("ProjectName", Consts.ProjectName)
              .Enrich.WithProperty("SourceName", Consts.SourceName)
              .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
              .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
              .WriteTo.Sentry(item =>
              {
                 item.Dsn = Consts.SentryDsn;
                 item.SendDefaultPii = true;
                 item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                 item.MaxBreadcrumbs = 200;
                 item.Environment = Consts.ReleaseType;
                 item.Release = Consts.ReleaseVersion;
                 item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                 item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                 AddIikoTags(item);
              })
              .WriteTo.IikoSink()
              .CreateLogger();

      }

      /// <summary>
      /// A null terminal, group or restaurant gives null tag values instead of an exception, since
      /// each access is null-conditional.
      /// </summary>
      private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
      {
         var hostTerminal = PluginContext.Operations.GetHostTerminal();
         item.DefaultTags.Add("TerminalId", hostTerminal?.Id.ToString());
         item.DefaultTags.Add("TerminalName", hostTerminal?.Name);

         var hostTerminalsGroup = PluginContext.Operations.GetHostTerminalsGroup();
         item.DefaultTags.Add("TerminalsGroupId", hostTerminalsGroup?.Id.ToString());
         item.DefaultTags.Add("TerminalsGroupName", hostTerminalsGroup?.Name);

         var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
         item.DefaultTags.Add("RestaurantName", hostRestaurant?.Name);
         item.DefaultTags.Add("DepartmentCode", hostRestaurant?.DepartmentCode);
         item.DefaultTags.Add("CompanyName", hostRestaurant?.CompanyName);
         item.DefaultTags.Add("DepartmentId", hostRestaurant?.DepartmentId.ToString());
      }

      public void Dispose()
      {
         try { Main.Stop(); }
         catch (InvalidComObjectException) { }
         catch (Exception e) { PluginContext.Log.Error(e.Message, e); }

         // Each disposal has its own try, so one failing subscription does not stop the rest from
         // being released.
         while (subscriptions.Any())
         {
            try { subscriptions.Pop().Dispose(); }
            catch (InvalidComObjectException) { }
            catch (Exception e) { PluginContext.Log.Error(e.Message, e); }
         }

         try { ViewSession.Shutdown(); }
         catch (Exception e) { PluginContext.Log.Error(e.Message, e); }

         // Flushed last so that events logged during teardown still reach the sinks before the
         // logger closes.
         Log.CloseAndFlush();
         PluginContext.Log.Info("Plugin stopped.");
      }
   }
}
