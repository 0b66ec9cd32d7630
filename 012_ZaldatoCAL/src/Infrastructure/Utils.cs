/*
 * Reads the product name and version from the entry assembly, or from this library's assembly when
 * there is no entry assembly.
 */
using System.Reflection;

namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Product name and version for titles, read from the program's assembly.
   /// </summary>
   public static class Utils
   {
      private static Assembly Program
      {
         get { return Assembly.GetEntryAssembly() ?? typeof(Utils).Assembly; }
      }

      public static string ProductName
      {
         get
         {
            var product = (AssemblyProductAttribute)System.Attribute.GetCustomAttribute(Program, typeof(AssemblyProductAttribute));
            // Without an AssemblyProduct attribute, the assembly's simple name is used.
            return product != null ? product.Product : Program.GetName().Name;
         }
      }

      public static string DisplayVersion
      {
         get { return Program.GetName().Version.ToString(3); }
      }
   }
}
