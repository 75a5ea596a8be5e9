/*
 * Logs the SailPlay part's start, with project, environment and version as structured properties,
 * and its stop, through the SailPlay context logger, so PluginContext.Initialize must run before
 * either call.
 */
using System;
using System.Collections.Generic;

namespace Plugin.SailPlay
{
   public static class Main
   {
      public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
      {
         PluginContext.Log.Information("SailPlay running: project {ProjectName}, env {ReleaseType}, version {ReleaseVersion}",
           projectName, releaseType, releaseVersion);
      }

      public static void Stop()
      {
         PluginContext.Log.Information("SailPlay stopped.");
      }
   }
}
