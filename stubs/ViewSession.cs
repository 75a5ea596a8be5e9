// Stand-in for the Awesome.Iiko.ViewSession UI session library (not served); no UI runs here.
using System;

namespace Awesome.Iiko.ViewSession
{
   public static class ViewSession
   {
      public static void Initialize()
      {
         Console.WriteLine("View session started.");
      }

      public static void Shutdown()
      {
         Console.WriteLine("View session shut down.");
      }
   }
}
