// Stand-in for the host's Resto.Front.Api (no registry serves it): only what the plug-in calls.
// The host log is written to the console, one line an entry, level first.
using System;

namespace Resto.Front.Api
{
   public interface IFrontPlugin : IDisposable
   {
   }

   public static class PluginContext
   {
      public static HostLog Log { get; } = new HostLog();
      public static HostOperations Operations { get; } = new HostOperations();
   }

   public sealed class HostLog
   {
      public void Info(string message)
      {
         Console.WriteLine("INFO " + message);
      }

      public void Warn(string message)
      {
         Console.WriteLine("WARN " + message);
      }

      public void Error(string message)
      {
         Console.WriteLine("ERROR " + message);
      }

      public void Error(string message, Exception exception)
      {
         Error(message);
         Console.WriteLine(exception);
      }
   }

   /// <summary>
   /// Returns what the host set before it created the plug-in; each may be unset (null).
   /// </summary>
   public sealed class HostOperations
   {
      public Terminal HostTerminal { get; set; }
      public TerminalsGroup HostTerminalsGroup { get; set; }
      public Restaurant HostRestaurant { get; set; }

      public Terminal GetHostTerminal()
      {
         return HostTerminal;
      }

      public TerminalsGroup GetHostTerminalsGroup()
      {
         return HostTerminalsGroup;
      }

      public Restaurant GetHostRestaurant()
      {
         return HostRestaurant;
      }
   }

   public sealed class Terminal
   {
      public Guid Id { get; set; }
      public string Name { get; set; }
   }

   public sealed class TerminalsGroup
   {
      public Guid Id { get; set; }
      public string Name { get; set; }
   }

   public sealed class Restaurant
   {
      public string Name { get; set; }
      public string DepartmentCode { get; set; }
      public string CompanyName { get; set; }
      public Guid DepartmentId { get; set; }
   }
}

namespace Resto.Front.Api.Attributes
{
   [AttributeUsage(AttributeTargets.Class)]
   public sealed class PluginLicenseModuleIdAttribute : Attribute
   {
      public PluginLicenseModuleIdAttribute(int moduleId)
      {
         ModuleId = moduleId;
      }

      public int ModuleId { get; }
   }
}
