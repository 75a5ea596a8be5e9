using Serilog;

namespace Plugin.SailPlay
{
   /// <summary>
   /// The SailPlay part's context; its logger is taken from the global Serilog logger, so it must be
   /// initialized after that logger is configured.
   /// </summary>
   public static class PluginContext
   {
      public static ILogger Log { get; private set; }

      public static void Initialize()
      {
         Log = Serilog.Log.ForContext(typeof(Main));
      }
   }
}
