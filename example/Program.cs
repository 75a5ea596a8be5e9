using Resto.Front.Api;
using System;

namespace Plugin.Example
{
   /// <summary>
   /// Does the host's part: sets the host terminal, terminals group and restaurant from the arguments
   /// (terminal, group, restaurant, company, department code), creates the plug-in and disposes it
   /// at Enter or the end of input.
   /// </summary>
   public static class Program
   {
      public static void Main(string[] args)
      {
         var operations = PluginContext.Operations;
         if (args.Length > 0)
         {
            operations.HostTerminal = new Terminal { Id = Guid.NewGuid(), Name = args[0] };
         }
         if (args.Length > 1)
         {
            operations.HostTerminalsGroup = new TerminalsGroup { Id = Guid.NewGuid(), Name = args[1] };
         }
         if (args.Length > 2)
         {
            operations.HostRestaurant = new Restaurant
            {
               Name = args[2],
               CompanyName = args.Length > 3 ? args[3] : null,
               DepartmentCode = args.Length > 4 ? args[4] : null,
               DepartmentId = Guid.NewGuid()
            };
         }

         var plugin = new EntryPoint();
         Console.ReadLine();
         plugin.Dispose();
      }
   }
}
